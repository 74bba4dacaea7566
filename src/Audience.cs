/*
 * Moves an audience object up and down between two heights, over and over. SetAnim sets the height
 * range, the easing types and the duration, then starts the first leg. Update runs each frame and
 * eases the Y position along the current leg. Once a leg's time has passed, it reverses direction
 * and starts the next leg from wherever the object stands.
 */
using UnityEngine;

/// <summary>
/// 관중 GameObject 오브젝트!
/// </summary>
public class Audience
{
    public Audience(GameObject gameObj)
    {
        _gameObj = gameObj;
        _TM = gameObj.transform;
    }

    public GameObject gameObj
    {
        get{return _gameObj;}
    }

    public Transform TM
    {
        get{return _TM;}
    }

    public float orgY
    {
        get{return _orgY;}
        set{_orgY = value;}
    }

    public void Update()
    {
        // Normalized progress of the current leg: with a 2 second duration, 1 second after the
        // start this is 0.5. It relies on SetAnim having set the duration.
        float elapseTime = (Time.time - _animStartTime) / _animDuration;
        if ( elapseTime > 1.0f )
        {
            _isUp = !_isUp;
            StartAnim();
        }
        else
        {
            Vector3 vPos = _TM.position;
            vPos.y = MotionTweener.TweenMotion(_curTweenType, elapseTime, _startY, _deltaY, _animDuration);  
            _TM.position = vPos;
        }
    }

    public void SetAnim(float minY, float maxY, int upTweenType, int downTweenType, float animDuration)
    {
        _minY = minY;
        _maxY = maxY;
        _upTweenType = upTweenType;
        _downTweenType = downTweenType;
        _animDuration = animDuration;

        StartAnim();
    }

    protected void StartAnim()
    {
        // Each leg measures its distance from the current Y, so the delta spans the gap from here
        // to minY or maxY.
        _startY = _TM.position.y;
        if (_isUp)
        {
            _deltaY = _maxY - _startY;
            _curTweenType = _upTweenType;
        }
        else
        {
            _deltaY = _minY - _startY;
            _curTweenType = _downTweenType;            
        }

        _animStartTime = Time.time;
    }

    protected GameObject _gameObj;
    protected Transform _TM;
    protected float _orgY;

    protected float _minY; // 동작할 최저 y 위치
    protected float _maxY; // 동작할 최고 y 위치
    protected int _upTweenType; // 올라올때 tween 형식
    protected int _downTweenType; // 내려갈때 tween 형식
    protected float _animDuration; // 동작 보간 시간

    protected float _startY; // 시작 y 위치
    protected float _deltaY; // 이동해야할 y값
    protected int _curTweenType; // 현재 적용할 tween 형식
    protected float _animStartTime; // 시작 시간
    
    protected bool _isUp = true;
}
