/*
 * Drives the match camera as a singleton. Each LateUpdate, unless the game is paused, it can place
 * itself behind and above the player so it faces the enemy. Its yaw is taken from that direction,
 * and its X and Z tilt come from fixed inspector values. After following, an optional shake adds
 * random jitter to the position until its timer runs out. LookTo only records a target and a time
 * window.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several cameras exist, the last one to wake is kept.
    /// </summary>
    public static GameCamera instance;

    public float _distFromPlayer;
    public float _xOffsetFromPlayer;
    public float _xOffsetPos;
    public float _heightFromPlayer;

    public float _RotateAngleX = 7.999983f;
    public float _RotateAngleZ = 0.9852017f;

    protected bool _followToPlayer;

    protected Transform _TM;

    /// <summary>
    /// These stay at MaxValue until LookTo sets a real window.
    /// </summary>
    protected float _beginTime = float.MaxValue;
    protected float _endTime = float.MaxValue;

    protected Vector3 _targetStart;
    protected Vector3 _targetDest;

    protected bool _lookTo;

    protected float _duration;

    protected float _ShakeTime;
    protected float _ShakeRange = 1.0f;

    protected Vector3 _ShakedPos;

    public Transform TM
    {
        get { return _TM; }
    }

    public bool followToPlayer 
    {
        get
        {
            return _followToPlayer;
        }
        set
        {
            _followToPlayer = value;
        }
    }

    void Awake()
    {
        instance = this;

        _TM = transform;
    }

	void LateUpdate () {
        if (null != GameManager.instance && GameManager.instance.paused) return;

        if (_followToPlayer)
        {
            Athlete player = GameManager.instance.player;
            Athlete enemy = GameManager.instance.enemy;

            Vector3 player_pos = player.TM.position;
            Vector3 enemy_pos = enemy.TM.position;

            // For a player facing (0,0,1), this cross product gives (-1,0,0).
            Vector3 right = Vector3.Cross(player.vDir, Vector3.up);

            // The vector is normalized before y is zeroed, so when the two boxers stand at
            // different heights its flat length is below 1.
            Vector3 back = enemy_pos - (player_pos - right * _xOffsetFromPlayer);
            back.Normalize();
            back.y = 0;

            // The camera sits opposite the enemy direction, then shifts sideways. Its height is
            // set straight from the player's y plus the offset, ignoring back.y.
            Vector3 cam_pos = player_pos - back * _distFromPlayer;
            cam_pos -= right * _xOffsetPos;
            cam_pos.y = player_pos.y + _heightFromPlayer;

            _TM.position = cam_pos;

            // Only the yaw of this rotation is used; SetRotate replaces pitch and roll with the
            // fixed angles.
            Quaternion from_for_to = Quaternion.FromToRotation(new Vector3(0, 0, 1), back);

            SetRotate(from_for_to.eulerAngles.y);
        }

        // Shake runs after following so the jitter lands on the freshly placed position.
        if(0 != _ShakeTime)
        {
            UpdateShake();
        }
	}

    /// <summary>
    /// A new call replaces any shake still running rather than adding to it.
    /// </summary>
    public void Shake(float time, float range)
    {
        _ShakeTime = time;
        _ShakeRange = range;
    }

    protected Vector3 CalcShakePos(Vector3 pos)
    {
        // Each axis gets its own offset in [-range, range].
        pos.x += Random.Range(-_ShakeRange, _ShakeRange);
        pos.y += Random.Range(-_ShakeRange, _ShakeRange);
        pos.z += Random.Range(-_ShakeRange, _ShakeRange);

        return pos;
    }

    /// <summary>
    /// The timer is decremented before jitter is applied. For example, 0.05 s at 0.016 s per frame
    /// gives three jittered frames, then resets to 0 on the fourth.
    /// </summary>
    protected void UpdateShake()
    {
        _ShakeTime -= Time.deltaTime;
        if(0 > _ShakeTime)
        {
            _ShakeTime = 0;
            return;
        }

        _TM.position = CalcShakePos(_TM.position);
    }

    public void SetRotate(float angleY)
    {
        _TM.rotation = Quaternion.Euler(_RotateAngleX, angleY, _RotateAngleZ);
    }

    /// <summary>
    /// The start point is the enemy's position at the moment of the call, and the end time is now
    /// plus duration.
    /// </summary>
    public void LookTo(Vector3 dest, float duration)
    {
        _duration = duration;
        _beginTime = Time.time;
        _endTime = _beginTime + _duration;

        _targetStart = GameManager.instance.enemy.transform.position;
        _targetDest = dest;

        _lookTo = true;
    }
}
