/*
 * Keeps every attack's attributes and the hit effect prefabs as a scene component. Awake
 * initialises each AttackAttribute and indexes it by action id. It also indexes each extra effect
 * set under every action listed in its _Cases. Lookups return null for ids that are not indexed.
 * Hit effects come from the attack's own effect set first and fall back to the table's default
 * set. Each AttackEventEffect picks a prefab by result and a 1-based level.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackAttributeTable : MonoBehaviour {

    public AttackAttribute[] _attacks;

    public AttackEventEffect _HitEffect;
    public AttackEventEffectSet[] _ExtraEffect;

    protected Dictionary<Athlete.NewActionID, AttackAttribute> _search = new Dictionary<Athlete.NewActionID, AttackAttribute>();
    protected Dictionary<Athlete.NewActionID, AttackEventEffect> _searchEffect = new Dictionary<Athlete.NewActionID, AttackEventEffect>();

	void Awake () 
    {
        foreach (AttackAttribute attack in _attacks)
        {
            attack.Awake();

            // Dictionary.Add throws on a duplicate key, so each action id may appear only once in
            // _attacks. The same holds for each action across all _Cases lists below.
            _search.Add(attack.id, attack);
        }

        foreach(AttackEventEffectSet extSet in _ExtraEffect)
        {
            foreach(Athlete.NewActionID action in extSet._Cases)
            {
                _searchEffect.Add(action, extSet._Effects);
            }
        }
	}
	
	void Update () {

	}

    public AttackAttribute GetAttribute(Athlete.NewActionID attackID)
    {
        if (_search.ContainsKey(attackID) == false)
        {
            return null;
        }

        return _search[attackID];
    }

    /// <summary>
    /// Slot 0 holds the general hit effect and slot 1 the per-action extra effect; either may be
    /// null.
    /// </summary>
    public GameObject[] GetHitEffects(Athlete.NewActionID attack, int level, NewAttackResult result)
    {
        GameObject[] value = new GameObject[2];
        value[0] = GetHitEffect(result, level);
        value[1] = GetExtraEffect(attack, result);

        return value;
    }

    public GameObject GetExtraEffect(Athlete.NewActionID attack, NewAttackResult result)
    {
        if(false == _searchEffect.ContainsKey(attack))
        {
            return null;
        }

        // Level 0 is clamped by GetItem to index 0, so extra effects always use the first prefab
        // of the matching list.
        return _searchEffect[attack].GetHitEffect(result, 0);
    }

    public GameObject GetExtraEffectCounter(Athlete.NewActionID attack, int level)
    {
        if (false == _searchEffect.ContainsKey(attack))
        {
            return null;
        }

        return _searchEffect[attack].GetCounterEffect(level);
    }

    public GameObject GetHitEffect(NewAttackResult result, int level)
    {
        GameObject value = null;

        if (null != result.attack)
        {
            value = result.attack.hitEffect.GetHitEffect(result, level);
        }

        // This also falls back when the attack's own list for this result is empty or null.
        if (null == value)
        {
            value = this._HitEffect.GetHitEffect(result, level);
        }

        return value;
    }

    public GameObject GetHitEffect(int level)
    {
        return this._HitEffect.GetHitEffect(level);
    }

    [System.Serializable]
    public class AttackEventEffect
    {
        public GameObject[] _Hit;
        public GameObject[] _Counter;
        public GameObject[] _Guard;
        public GameObject[] _Down;

        public GameObject GetHitEffect(int level)
        {
            return GetItem(_Hit, level);
        }

        /// <summary>
        /// The checks run in a fixed priority: down, then blocked, then counter, then hit. A result
        /// that is both down and counter therefore gets the down effect.
        /// </summary>
        public GameObject GetHitEffect(NewAttackResult result, int level)
        {
            if(result.down)
            {
                return GetDownEffect(level);
            }

            if (result.blocked)
            {
                return GetGuardEffect(level);
            }
            
            if (result.counter)
            {
                return GetCounterEffect(level);
            }

            if (result.hit)
            {
                return GetHitEffect(level);
            }

            return null;
        }

        public GameObject GetDownEffect(int level)
        {
            return GetItem(_Down, level);
        }

        public GameObject GetCounterEffect(int level)
        {
            return GetItem(_Counter, level);
        }

        public GameObject GetGuardEffect(int level)
        {
            return GetItem(_Guard, level);
        }

        /// <summary>
        /// Levels are 1-based and clamped. With 3 items, level 1 gives index 0, level 5 gives index
        /// 2, and level 0 or below gives index 0.
        /// </summary>
        public GameObject GetItem(GameObject[] items, int level)
        {
            if(null == items || 0 == items.Length)
            {
                return null;
            }

            int idx = Mathf.Clamp(level - 1, 0, items.Length - 1);

            return items[idx];
        }
    }

    [System.Serializable]
    public class AttackEventEffectSet
    {
        public string _Name;
        public string _Comment;
        public Athlete.NewActionID[] _Cases;

        public AttackEventEffect _Effects;
    }
}
