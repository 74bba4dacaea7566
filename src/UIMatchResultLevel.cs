/*
 * Animates the match result experience bar as a queue of AnimParam steps. Start reads the level
 * data from GameManager, hides the level-up effect, shows the previous level, and queues either
 * one step (previous ratio to current) or two steps (previous to 1, then 0 to current) after a
 * level-up. Update finds the bar lazily, waits out Delay, runs the steps in order, and once the
 * queue is empty it notifies GUIEventHandler, stops the sound and disables itself.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Updater/Match Result - Level")]
public class UIMatchResultLevel : MonoBehaviour
{
    public float Speed = 1f;
    public float MaxDuration = 2f;
    public float Delay = 0f;

    protected SpriteText[] _txtLevel;
    protected UIProgressBar _barExp;

    protected int curLV = 1;
    protected int prevLV = 1;
    protected bool isLevelUp = false;
    
    protected AnimParam _curAnim;
    /// <summary>
    /// Steps are dequeued one at a time into _curAnim, which is null between steps.
    /// </summary>
    protected System.Collections.Generic.Queue<AnimParam> _anims = new System.Collections.Generic.Queue<AnimParam>();
    protected float _delayTime;
    protected bool _playing = false;

    public class AnimParam
    {
        public float from;
        public float to;

        public float begin;

        public float duration;
    }

    private void SetLevelText(string str)
    {
        if( null == _txtLevel )
            return;

        foreach( SpriteText text in _txtLevel )
        {
            text.Text = str;
        }
    }

    protected GameObject _effectUp;

    protected float prevExpRatio = 0.0f;

    // Use this for initialization
    void Start()
    {
		isLevelUp = GameManager.instance.isLevelUp;
		curLV = GameManager.instance.curLV;
		prevLV = GameManager.instance.prevLV;
		prevExpRatio = GameManager.instance.prevExpRatio;

        Transform t = this.transform.FindChild("SP2_Levelup");
        _effectUp = (null != t) ? t.gameObject : null;
        if (null != _effectUp)
        {
            _effectUp.SetActiveRecursively(false);
        }

        t = this.transform.FindChild("SpriteText_Data_Level");
        if( null != t )
        {
            _txtLevel = t.GetComponentsInChildren<SpriteText>();
            SetLevelText( prevLV.ToString() );
        }
        
        if( isLevelUp )
        {
            AnimParam param = new AnimParam();
            param.from = GameManager.instance.prevExpRatio;
            param.to = 1.0f;
            // The duration is the distance divided by Speed, clamped to the range 0 to
            // MaxDuration. Going from 0.6 to 1 at speed 1 takes 0.4 s. A target below the start
            // gives a duration of 0, which snaps the bar.
            param.duration = Mathf.Clamp((param.to - param.from) / Speed, 0f, MaxDuration);

            _anims.Enqueue(param);

            param = new AnimParam();
            param.from = 0;
            param.to = GameManager.instance.curExpRatio;
            param.duration = Mathf.Clamp((param.to - param.from) / Speed, 0f, MaxDuration);

            _anims.Enqueue(param);
        }
        else
        {
            AnimParam param = new AnimParam();
            param.from = GameManager.instance.prevExpRatio;
            param.to = GameManager.instance.curExpRatio;
            param.duration = Mathf.Clamp((param.to - param.from) / Speed, 0f, MaxDuration);

            _anims.Enqueue(param);
        }

        _curAnim = null;
        _delayTime = Delay;
    }

    // Update is called once per frame
    void Update()
    {
        if (null == _barExp)
        {
            // The bar is looked up every frame until it is found, and is then set to the previous
            // ratio as the starting point.
            _barExp = this.GetComponentInChildren<UIProgressBar>();
            if (null != _barExp)
            {
                _barExp.Value = GameManager.instance.prevExpRatio;
            }
        }

        if( 0 < _delayTime )
        {
            // Counts down with deltaTime. On the frame the delay reaches 0, the animation starts
            // in that same frame.
            _delayTime = Mathf.Max(0, _delayTime - Time.deltaTime);

            if( 0 < _delayTime )
                return;
        }

        if( null == _curAnim )
        {
            if( 0 == _anims.Count )
            {
                OnFinished();
                return;
            }

            OnNextAnim();
        }

        float t;
        // A zero-duration step gets t = 1, so it ends in the frame it starts.
        if( 0 < _curAnim.duration )
        {
            t = Mathf.Clamp01( (Time.time - _curAnim.begin) / _curAnim.duration );
        }
        else
        {
            t = 1;
        }

        if( 1 > t)
        {
            // The looping sound starts only on frames where a step is still in progress, so steps
            // that all snap never play it.
            PlayScoringSound(true);
            _barExp.Value = Mathf.Lerp(_curAnim.from, _curAnim.to, t);
        }
        else
        {
            OnAnimEnd();
        }
    }

    void OnFinished()
    {
        // Invoke with a 0 delay calls OnResultScoreAnimEnd by name on the handler.
        GUIEventHandler.instance.Invoke("OnResultScoreAnimEnd", 0);

        PlayScoringSound(false);

        enabled = false;
    }

    void PlayScoringSound(bool play)
    {
        // Repeated starts or stops are ignored, so calling this every frame plays the loop only
        // once.
        if (play == _playing)
            return;

        if (play)
        {
            SoundManager.instance.PlaySound(SoundManager.SCORING_SOUND_NAME, true);
        }
        else
        {
            SoundManager.instance.StopSound(SoundManager.SCORING_SOUND_NAME);
        }

        _playing = play;
    }

    void OnNextAnim()
    {
        _curAnim = _anims.Dequeue();
        // begin is stamped when the step is dequeued, so a step's timing starts after the previous
        // step has ended.
        _curAnim.begin = Time.time;
    }

    void OnAnimEnd()
    {
        _barExp.Value = _curAnim.to;

        // With a level-up, only the first queued step calls OnLevelUp; the flag is then cleared
        // so the level text, effect and event handler run once.
        if (isLevelUp)
        {
            isLevelUp = false;
            OnLevelUp();
        }

        _curAnim = null;
    }

    void OnLevelUp()
    {

        SetLevelText( curLV.ToString() );

        if (null != _effectUp)
        {
            _effectUp.SetActiveRecursively(true);
        }

        GameManager.eventHandler.OnMatchResultLevelUp();
    }
    
    void OnDisable()
    {
        // Stops the sound even if the component is disabled mid-animation, when OnFinished has not
        // run.
        SoundManager.instance.StopSound( SoundManager.SCORING_SOUND_NAME );
    }
}
