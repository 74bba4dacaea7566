/*
 * Defines serializable boxer data and a per-match tally of attacks. MatchRecord counts attacks
 * thrown per category, hits per category and result, and occurrences of tracked actions. It also
 * keeps the longest combo and the attack result that left a target down. Reset clears it for a new
 * match, and SaveMatchRecord adds its hit totals to the saved lifetime counts. EnemyAttribute and
 * CommonStats expose serialized fields through read-only properties.
 */
using System;

[Serializable]
public class CommonStats
{
    public CommonStats()
    {
    }

    public StatUpgradeInfo upgrades
    {
        get { return _Upgrades; }
    }

    public StatUpgradeInfo _Upgrades;
    public float _HP = 100;
    public float _Stamina = 100;
}

public class MatchRecord
{
    public MatchRecord() { }

    protected NewAttackResult _finish = null;
    protected int _combo = 0;
    /// <summary>
    /// Static fields are initialized before any instance field, so these sizes are already set here
    /// even though they are declared below. Rows are attack categories and columns are result
    /// types, indexed by the enum values cast to int.
    /// </summary>
    protected int[,] _hits = new int[NUM_ATTACK_TYPE, NUM_ATTACK_RESULT_TYPE];
    private static readonly int NUM_ATTACK_TYPE = 3;
    private static readonly int NUM_ATTACK_RESULT_TYPE = 4;
    protected int[] _attacks = new int[NUM_ATTACK_TYPE];
    private static readonly int NUM_ACTION_TYPE = 38;
    /// <summary>
    /// Holds one counter per NewActionID value below 38.
    /// </summary>
    protected int[] _actions = new int[NUM_ACTION_TYPE];

    public int down
    {
        get { return _actions[(int)Athlete.NewActionID.DOWN]; }
    }

    public int groggy
    {
        get { return _actions[(int)Athlete.NewActionID.GROGGY]; }
    }

    public int combo
    {
        get { return _combo; }
    }

    public NewAttackResult finish
    {
        get { return _finish; }
    }

    public void Reset()
    {
        for (int i = 0; i < NUM_ATTACK_TYPE; i++)
        {
            for (int k = 0; k < NUM_ATTACK_RESULT_TYPE; k++)
            {
                _hits[i, k] = 0;
            }

            _attacks[i] = 0;
        }

        for (int j = 0; j < NUM_ACTION_TYPE; j++)
        {
            _actions[j] = 0;
        }

        _combo = 0;
        _finish = null;
    }

    public void OnAttack(AttackAttribute attack)
    {
        if (attack == null)
            return;

        int type = (int)attack.category;

        _attacks[type]++;
    }

    protected void IncreaseActionCount(Athlete.NewActionID action)
    {
        _actions[(int)action]++;
    }

    public void OnAttackResult(NewAttackResult result)
    {
        // Results whose category or result type falls outside the table are dropped, not counted.
        int attackType = (int)result.attack.category;
        int hitType = (int)result.result;

        if (attackType < 0 || hitType < 0 || attackType >= NUM_ATTACK_TYPE || hitType >= NUM_ATTACK_RESULT_TYPE)
            return;

        _hits[attackType, hitType]++;

        // The latest result that leaves its target down replaces any earlier one as the finishing
        // blow.
        if (result.target.down)
        {
            _finish = result;
        }
    }

    public void OnDown()
    {
        IncreaseActionCount(Athlete.NewActionID.DOWN);
    }

    public void OnGroggy()
    {
        IncreaseActionCount(Athlete.NewActionID.GROGGY);
    }

    public void OnCombo(int count)
    {
        // Keeps the highest combo seen, so reporting 3 and then 2 leaves 3.
        _combo = Math.Max(_combo, count);
    }

    public int GetActionCount(Athlete.NewActionID action)
    {
        return _actions[(int)action];
    }

    public int GetAttackCount(int type)
    {
        return _attacks[type];
    }

    /// <summary>
    /// Adds this match's counts onto the saved totals, so calling it twice for one match counts the
    /// hits twice. It walks the categories from JAB while the index is below 3. A saved 10 plus 3
    /// HIT and 1 COUNTER stores 14, keyed by the category's enum name.
    /// </summary>
    public void SaveMatchRecord()
    {
        AttackAttribute.eCategory startCategory = AttackAttribute.eCategory.JAB;
        while ((int)startCategory < NUM_ATTACK_TYPE)
        {
            int count = SaveData.GetHitCount(startCategory.ToString());
            count += GetHitCount(startCategory);

            SaveData.SetHitCount(startCategory.ToString(), count);
            startCategory++;
        }
    }

    public int GetHitCount(AttackAttribute.eCategory type)
    {
        int category = (int)type;
        if (_hits == null || category >= _hits.Length)
        {
            return 0;
        }

        // Only HIT and COUNTER count toward the total; other results are ignored.
        int comboCount = 0;
        int strongHit = (int)NewAttackResult.eResult.HIT;
        int specialHit = (int)NewAttackResult.eResult.COUNTER;
        comboCount += _hits[category, strongHit];
        comboCount += _hits[category, specialHit];

        return comboCount;
    }

    public override string ToString()
    {
        string ret = string.Empty;

        NewAttackResult.eResult result = NewAttackResult.eResult.MISS;
        // Steps the result enum from MISS once per row, so each row is labeled with a result name
        // and lists the three categories' counts for it.
        for (int i = 0; i < NUM_ATTACK_RESULT_TYPE; i++)
        {
            ret += String.Format("{0} : Jab({1}), Hook({2}), Uppercut({3})\n",
                result.ToString(), _hits[0, i], _hits[1, i], _hits[2, i]);

            result++;
        }

        return ret;
    }
}

[Serializable]
public class EnemyAttribute
{
    public EnemyAttribute()
    {
    }

    public string name
    {
        get { return _Name; }
    }

    public int rankingPoint
    {
        get { return _RankingPoint; }
    }

    public bool hide
    {
        get { return _Hide; }
    }

	public bool retired
    {
        get { return _Retire; }
    }

    public string country
    {
        get { return _Country; }
    }

    public int[] items
    {
        get { return _Items; }
    }

    public CommonStats commonStats
    {
        get { return _Common; }
    }

    public AttackAIStats aiStats
    {
        get { return _AI; }
    }

    public SkillData[] skills
    {
        get { return _Skills; }
    }
    
    public BoxerUnlockCondition unlockCondition
    {
        get { return _UnlockCondition; }
    }

    /// <summary>
    /// The properties above return these public serialized fields unchanged.
    /// </summary>
    public string _Name;
    public int _RankingPoint = 0;
    public string _Country;
    public bool _Hide;
    public bool _Retire;
    public int[] _Items;
    public CommonStats _Common;
    public AttackAIStats _AI;
    public BoxerUnlockCondition _UnlockCondition = null;
    public SkillData[] _Skills = null;
}
