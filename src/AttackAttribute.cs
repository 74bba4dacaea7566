/*
 * Holds the tuning data for one attack and turns it into values used at runtime. The fields set in
 * the inspector give the animation clips, frame windows, damage tables, hit effects and two action
 * lists. Awake must run once before the timing getters, IsMiss, CanReserve or GetComboAttack are
 * used. It converts frame numbers to seconds at 30 frames per second, scaled by _AnimTimeScale. It
 * also loads _Miss and _Reserve into hash sets, and copies _Reserve into a combo list without the
 * weaving and guard actions.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AttackAttribute
{
    /// <summary>
    /// COUNT follows the real categories, so its value (3) is how many there are.
    /// </summary>
    public enum eCategory
    {
        JAB = 0,
        HOOK,
        UPPERCUT,

        COUNT,
    }

	public string _Name = "New Attack";

    public string _HitTargetName;
    public eCategory _Category;
    public Athlete.NewActionID _ID = Athlete.NewActionID.JAB_L;
    public float _AnimTimeScale = 1f;
    public AnimationClip _Anim;
    /// <summary>
    /// Frame numbers are counted at 30 per second, and Awake turns them into seconds;
    /// _HitBeginFrame becomes hitTime and _HitEndFrame becomes cancelTime.
    /// </summary>
    public int _HitBeginFrame;
    public int _HitEndFrame = 1;
    /// <summary>
    /// A trail exists only when _TrailBeginFrame is above 0 and below _TrailEndFrame; see isTrail.
    /// </summary>
    public int _TrailBeginFrame;
    public int _TrailEndFrame;
    public AnimationClip _HitAnim;
    public AnimationClip _DownAnim;
    public AnimationClip _UpAnim;
    public AnimationClip _BlowAnim;
    public float _BlowAngle;
    public float _HitAnimTimeScale = 1f;
    /// <summary>
    /// _Miss lists opponent actions for which IsMiss returns true; _Reserve lists actions
    /// CanReserve accepts and also feeds the combo list.
    /// </summary>
    public Athlete.NewActionID[] _Miss;
    public Athlete.NewActionID[] _Reserve;
    public bool _Counter;
    public bool _Blockable = true;

    public AttackPower _DamageDP;
    public AttackPower _DamageHP;

    public AttackAttributeTable.AttackEventEffect _HitEffect;

    public string displayName
    {
        get
        {
            // The name is built once and cached, so a later change to _Name does not reach it. For
            // example, "HookLeft" becomes "Hook".
            if(null == _DisplayName)
            {
                _DisplayName = name.Replace("Left", string.Empty);
                _DisplayName = _DisplayName.Replace("Right", string.Empty);
            }

            return _DisplayName;
        }
    }

    public Athlete.NewActionID id
    {
        get
        {
            return _ID;
        }
    }

    public AttackPower damageDP
    {
        get
        {
            return _DamageDP;
        }
    }
    public AttackPower damageHP
    {
        get
        {
            return _DamageHP;
        }
    }

    public string downAnimName
    {
        get
        {
            // An empty string, not null, is returned when no clip is assigned; blowAnimName does
            // the same.
            return (null != _DownAnim) ? _DownAnim.name : string.Empty;
        }
    }

    public string blowAnimName
    {
        get
        {
            return (null != _BlowAnim) ? _BlowAnim.name : string.Empty;
        }
    }

    public float blowAngle
    {
        get
        {
            return _BlowAngle;
        }
    }

    public eCategory category
    {
        get
        {
            return _Category;
        }
    }

    public string name
    {
        get
        {
            return _Name;
        }
    }

    public float totalTime
    {
        get
        {
            return _totalTime;
        }
    }

    public float hitTime
    {
        get 
        {
            return _hitTime;
        }
    }

    public float cancelTime
    {
        get
        {
            return _cancelTime;
        }
    }

    public float trailBeginTime
    {
        get
        {
            return _trailBeginTime;
        }
    }

    public float trailEndTime
    {
        get
        {
            return _trailEndTime;
        }
    }

    public float hitAnimTimeScale
    {
        get
        {
            return _HitAnimTimeScale;
        }
    }

    public string hitTargetName
    {
        get
        {
            return (null != _HitTargetName) ? _HitTargetName : string.Empty;
        }
    }

    public float hitAnimSpeed
    {
        get
        {
            return _hitAnimSpeed;
        }
    }

    public float hitAnimTime
    {
        get
        {
            return _hitAnimTime;
        }
    }

    public bool counter
    {
        get
        {
            return _Counter;
        }
    }

    public bool blockable
    {
        get
        {
            return _Blockable;
        }
    }

    public bool isTrail
    {
        get
        {
            // For example, begin 0 and end 10 gives false, and begin 5 and end 5 gives false.
            return (0 < _TrailBeginFrame) && (_TrailBeginFrame < _TrailEndFrame);
        }
    }

    public AttackAttributeTable.AttackEventEffect hitEffect
    {
        get
        {
            return _HitEffect;
        }
    }

    /// <summary>
    /// These hold seconds derived in Awake and stay 0 until it runs.
    /// </summary>
    protected float _hitTime;
    protected float _cancelTime;
    protected float _totalTime;
    protected float _trailBeginTime;
    protected float _trailEndTime;

    protected string _DisplayName;

    // Combo System
    protected HashSet<Athlete.NewActionID> _setMiss = new HashSet<Athlete.NewActionID>();
    protected HashSet<Athlete.NewActionID> _setReserve = new HashSet<Athlete.NewActionID>();
    protected List<Athlete.NewActionID> _combo = new List<Athlete.NewActionID>();

    protected float _hitAnimSpeed = 1f;
    protected float _hitAnimTime = 1f;

    /// <summary>
    /// _Miss, _Reserve, _Anim and _HitAnim must all be assigned, because each is read here without
    /// a null check. AttackAttributeTable.Awake calls this method for every entry.
    /// </summary>
    public void Awake()
    {
        MakeArrayToHashSet(_Miss, _setMiss);
        MakeArrayToHashSet(_Reserve, _setReserve);

        // The combo list keeps the order of _Reserve. List.Remove drops only the first match of
        // each of the three excluded actions.
        foreach (Athlete.NewActionID reserve in _Reserve)
        {
            _combo.Add(reserve);
        }
        _combo.Remove(Athlete.NewActionID.WEAVING_L);
        _combo.Remove(Athlete.NewActionID.WEAVING_R);
        _combo.Remove(Athlete.NewActionID.GUARD);

        // For example, _HitBeginFrame 9 with scale 1 gives 0.3 s, and with scale 2 gives 0.6 s.
        _hitTime = _HitBeginFrame / 30f * _AnimTimeScale;
        _cancelTime = _HitEndFrame / 30f * _AnimTimeScale;
        
        _trailBeginTime = _TrailBeginFrame / 30f * _AnimTimeScale;
        _trailEndTime = _TrailEndFrame / 30f * _AnimTimeScale;

        _totalTime = _Anim.length * _AnimTimeScale;

        _hitAnimTime = _HitAnim.length * hitAnimTimeScale;
        // The speed is the reciprocal of the scale. A scale of 2 doubles the hit animation time
        // and gives a speed of 0.5.
        _hitAnimSpeed = 1f / hitAnimTimeScale;
    }

    /// <summary>
    /// The set is cleared first so that it mirrors the array exactly; duplicate entries in the
    /// array collapse to one.
    /// </summary>
    protected void MakeArrayToHashSet(Athlete.NewActionID[] actions, HashSet<Athlete.NewActionID> set)
    {
        set.Clear();
        foreach(Athlete.NewActionID action in actions)
        {
            set.Add(action);
        }
    }

    public Athlete.NewActionID GetComboAttack()
    {
        if(null != _combo && 0 < _combo.Count)
        {
            // The bounds passed are 0 and Count - 1, the list's valid index range.
            int randomVal = CommonAction.RandomValue(0, _combo.Count - 1);

            return _combo[randomVal];
        }

        // IDLE means no combo follow-up, returned when every reserve entry was a weaving or guard
        // action.
        return Athlete.NewActionID.IDLE;
    }

    public bool IsMiss(Athlete.NewActionID opponentAction)
    {
        return _setMiss.Contains(opponentAction);
    }

    public bool CanReserve(Athlete.NewActionID newAction)
    {
        return _setReserve.Contains(newAction);
    }

    [System.Serializable]
    public class AttackPower
    {
        public float _Hit;
        public float _Counter;
        public float _Guard;

        /// <summary>
        /// Each result other than HIT, COUNTER and GUARD deals 0 damage.
        /// </summary>
        public float GetDamage(NewAttackResult.eResult result)
        {
            switch(result)
            {
                case NewAttackResult.eResult.HIT: 
                    return _Hit;

                case NewAttackResult.eResult.COUNTER:
                    return _Counter;

                case NewAttackResult.eResult.GUARD:
                    return _Guard;
            }

            return 0f;
        }
    }
}
