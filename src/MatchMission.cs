/*
 * Picks, scores and pays out an optional mission for each match. MatchMissionInfo is the inspector
 * data for one mission. Its _type selects a checker from a static delegate table, which Init must
 * fill before any CheckComplete call. RandomSelect rolls against a percentage chance and stores
 * the chosen mission name, or an empty one, through SaveData. Load restores it by name.
 * OnGameStart fixes the reward for the match, and OnGameOver evaluates the mission, saves the
 * outcome and adds coins on success.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MatchMissionInfo
{
    public string _name;
    public StringTable.StringId _nameID;

    /// <summary>
    /// _type picks the checker; _action, _attack, _count and _comparer are read only by the
    /// checkers that need them.
    /// </summary>
    public MatchMission.eMissionType _type;
    public int _gold;
    public Athlete.NewActionID _action;
    public AttackAttribute.eCategory _attack;
    public int _count;
    public RelationalTester.eRelationType _comparer;

    public string name
    {
        get
        {
            return _name;
        }
    }

    public StringTable.StringId nameID
    {
        get
        {
            return _nameID;
        }
    }

}

public class MatchMission {

    public enum eMissionType
    {
        Perfect = 0,
        CounterFinish,
        Action,
        Round,
        AttackCount,

        MissionTypeCount
    }


    protected MatchMissionInfo _current;

    protected string _missionDescFmt;

    protected bool _completed;
    protected int _reward;

    /// <summary>
    /// This is 5, one slot per mission type.
    /// </summary>
    protected static readonly int _numMissionType = (int)eMissionType.MissionTypeCount;
    /// <summary>
    /// The table is static and shared. It holds delegates bound to whichever instance last called
    /// Init.
    /// </summary>
    protected static Checker[] _funcs = new Checker[_numMissionType];

    public bool complete
    {
        get
        {
            return _completed;
        }
    }

    public int reward
    {
        get
        {
            // Reads 0 until OnGameOver marks the mission complete.
            return complete ? _reward : 0;
        }
    }

    public MatchMissionInfo currentMission
    {
        get
        {
            return _current;
        }
    }

    public string GetCurrentMissionDesc()
    {
        if(null == _current)
        {
            return string.Empty;
        }

        if (null == _missionDescFmt)
        {
            _missionDescFmt = StringTable.instance.GetItem(StringTable.StringId.WorldSeries_MissionDesc);
        }

        string strMsg = string.Empty;

        // The default id means no localized name. The raw _name is also used when the lookup
        // returns an empty string.
        if(default(StringTable.StringId) != _current.nameID)
        {
            strMsg = StringTable.instance.GetItem(_current.nameID);
        }

        if(0 == strMsg.Length)
        {
            strMsg = _current.name;
        }
        
        int nReward = GetMissionReward();

        return string.Format(_missionDescFmt, strMsg, nReward);
    }

    public int GetMissionReward()
    {
        if (null == _current)
        {
            return 0;
        }

        float factor = GameManager.instance.enemy.upgrades.GetTotalPoint() / 500.0f;
        float newFactor = 1.0f + factor;

        // For example, 250 enemy points give a factor of 1.5. With 135 gold, 135 × 1.5 × 0.1 =
        // 20.25, which rounds up to 21 and becomes 210, so rewards round up to a multiple of 10.
        int nReward = (int)(Mathf.Ceil(_current._gold * newFactor * 0.1f) * 10);

        return nReward;
    }

    public void Init()
    {
        _funcs[(int)eMissionType.Perfect] = CheckPerfect;
        _funcs[(int)eMissionType.CounterFinish] = CheckCounterFinish;
        _funcs[(int)eMissionType.Action] = CheckAction;
        _funcs[(int)eMissionType.Round] = CheckRound;
        _funcs[(int)eMissionType.AttackCount] = CheckAttackCount;
    }

    public void RandomSelect()
    {
        bool completeLast = SaveData.GetLastMissionComplete();

        RandomSelect(completeLast);
    }

    public void RandomSelect(bool completeLast)
    {
        int noCnt = SaveData.GetMatchCountNoMission();

        int chance = completeLast ? Constants.instance._MissionChanceSuccess : Constants.instance._MissionChanceFail;
        int losingStreaks = SaveData.GetLeagueLosingStreaks();

        int missionChance = GameEventHandler.CalcMissionChance(noCnt, chance, complete, losingStreaks);

        // The roll is 0 to 99, so a missionChance of 30 yields a mission about 30% of the time.
        int ran = UnityEngine.Random.Range(0, 100);

        if(ran >= missionChance)
        {
            // The streak of matches without a mission grows and any saved mission is cleared.
            SaveData.SetMatchCountNoMission(noCnt + 1);
            SaveData.SetCurrentMission(string.Empty);
            _current = null;

            return;
        }

        MatchMissionInfo[] missions = Constants.instance.missions;

        if(null == missions || 0 == missions.Length)
        {
            // With no missions configured, _current and the saved state are left as they were.
            return;
        }

        // The integer Range excludes its upper bound, so the index is always valid.
        ran = UnityEngine.Random.Range(0, missions.Length);

        _current = missions[ran];

        SaveData.SetCurrentMission(_current.name);
        SaveData.SetMatchCountNoMission(0);
    }

    public void Load()
    {
        string strMission = SaveData.GetCurrentMission();
        _current = Constants.instance.GetMissionInfo(strMission);
    }

    public void Reset()
    {
        SaveData.SetCurrentMission(string.Empty);
        SaveData.SetMatchCountNoMission(0);

        _current = null;
    }

    public bool CheckComplete()
    {
        if(null == _current)
        {
            return false;
        }

        return CheckComplete(_current);
    }

    public bool CheckComplete(MatchMissionInfo mission)
    {
        // This requires Init to have filled the slot for mission._type.
        return _funcs[(int)mission._type](mission);
    }

    protected bool CheckPerfect(MatchMissionInfo mission)
    {
        Athlete player = GameManager.instance.player;

        // Every checker fails unless the match was won.
        if(false == GameManager.instance.wonMatch)
        {
            return false;
        }

        return player.perfect;
    }

    protected bool CheckCounterFinish(MatchMissionInfo mission)
    {
        Athlete player = GameManager.instance.player;

        if (false == GameManager.instance.wonMatch)
        {
            return false;
        }

        NewAttackResult finish = player.record.finish;

        if(null == finish)
        {
            return false;
        }

        if(false == finish.counter)
        {
            return false;
        }

        // Only a counter finish whose attack category matches _attack counts.
        return (finish.attack.category == mission._attack);
    }

    protected bool CheckAction(MatchMissionInfo mission)
    {
        Athlete player = GameManager.instance.player;

        if (false == GameManager.instance.wonMatch)
        {
            return false;
        }

        int count = player.record.GetActionCount(mission._action);

        return RelationalTester.Test(mission._comparer, count, mission._count);
    }

    protected bool CheckRound(MatchMissionInfo mission)
    {
        int round = GameManager.instance.curRound;

        if (false == GameManager.instance.wonMatch)
        {
            return false;
        }

        return RelationalTester.Test(mission._comparer, round, mission._count);
    }

    protected bool CheckAttackCount(MatchMissionInfo mission)
    {
        Athlete player = GameManager.instance.player;

        if (false == GameManager.instance.wonMatch)
        {
            return false;
        }

        // The category enum is passed as an int index into the attack record.
        int count = player.record.GetAttackCount((int)mission._attack);

        return RelationalTester.Test(mission._comparer, count, mission._count);
    }

    public void OnNewLeague()
    {
        // A new league always rolls with the failure chance constant.
        RandomSelect(false);
    }

    public void OnGameStart()
    {
        _completed = false;
        // The reward is fixed at match start from the current enemy's upgrade points.
        _reward = GetMissionReward();
    }

    public void OnGameOver()
    {
        if(null == _current)
        {
            return;
        }

        // Completion is saved both per mission name and as the last result, which the next
        // RandomSelect reads.
        _completed = CheckComplete();

        SaveData.SetMissionComplete(_current.name, _completed);
        SaveData.SetLastMissionComplete(_completed);

        if(_completed)
        {
            SaveData.SetCoin(SaveData.GetCoin() + reward);
        }
    }

    protected delegate bool Checker(MatchMissionInfo mission);
}
