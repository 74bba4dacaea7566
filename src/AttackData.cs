/*
 * Describes one attack loaded from serialized data. Its frame timings become seconds, and three
 * arrays list the enemy actions it can hit, the owner's actions that may cancel it, and the enemy
 * actions it is weak to. FoulAttribute adds animation names and damage values. Each lookup scans
 * its array in order.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AttackStats
{
    public AttackStats()
    {
    }

    public float hitTime
    {
        // Frames are counted at 30 per second, so a begin frame of 15 gives 0.5 seconds.
        get { return (float)_HitBeginFrame / 30.0f; }
    }

    public float cancelTime
    {
        get { return (float)_HitEndFrame / 30.0f; }
    }

    public Athlete.ActionID attackType
    {
        get { return _Type; }
    }

    public void Start()
    {
        // Empties the combo list, so a started attack begins with no combos.
        _Combos.Clear();
    }

    public bool CanHit(Athlete.ActionID enemyAction)
    {
        for (int i = 0; i < _Hitables.Length; ++i)
        {
            if (_Hitables[i] == enemyAction)
                return true;
        }

        return false;
    }

    public bool CanCancel(Athlete.ActionID myAction)
    {
        for (int i = 0; i < _Cancels.Length; ++i)
        {
            if (_Cancels[i] == myAction)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns IDLE when no combo is listed, and skips the random draw when exactly one is.
    /// </summary>
    public Athlete.ActionID GetRandomCombo()
    {
        if (_Combos.Count == 0)
            return Athlete.ActionID.IDLE;

        if (_Combos.Count == 1)
            return _Combos[0];

        int index = CommonAction.RandomValue(0, _Combos.Count-1);
        return _Combos[index];
    }

    public bool IsWeak(Athlete.ActionID enemyAction)
    {
        for (int i = 0; i < _Weaks.Length; ++i)
        {
            if (_Weaks[i] == enemyAction)
                return true;
        }

        return false;
    }

    public int _HitBeginFrame;
    public int _HitEndFrame;
    public Athlete.ActionID _Type;
    public Athlete.ActionID[] _Hitables;
    public Athlete.ActionID[] _Cancels;
    public Athlete.ActionID[] _Weaks;
    protected List<Athlete.ActionID> _Combos = new List<Athlete.ActionID>();
}

[Serializable]
public class FoulAttribute : AttackStats
{
    public FoulAttribute()
    {
    }

    public string _AnimOnHit;
    public string _AnimGetHit;
    public float _Damage;
    public float _CriticalChance;
    public float _CriticalPower;
    public bool _GroggyOnHit;
}
