/*
 * Runs a time-limited event league whose definition comes from the server as CurrentLeague.
 * NewLeague builds the player plus NPC entries and a match schedule, and Save writes progress,
 * earnings and entries to PlayerPrefsX under the EventLeague/ keys. Load requests the current
 * league asynchronously, then either restores the saved run or, when the request fails or the
 * saved id belongs to another league, asks for that league's reward and wipes the saved run. Each
 * player game goes through OnGameOver, which simulates the period's other matches in Proceed,
 * re-sorts rankings and advances SetCurrentRound until the last round leads to a championship. The
 * file also holds the JSON shapes for NPC and reward data and a small sound-event player.
 */
using System;
using System.Collections.Generic;
using Maldives.Security;
using Maldives.Utils;
using MaldivesUnity.LitJson;
using UnityEngine;
using System.IO;

public class EventLeagueManager
{
    /// <summary>
    /// PlayerPrefsX keys for the saved run; Save writes them and Load reads them back, so renaming
    /// one stops an existing save from being read. keyPeriod is the bare prefix given to
    /// LeagueScheduler.Save and LeaguePeriod.Load.
    /// </summary>
    protected static string keyLeagueName = "EventLeague/LeagueName";
    protected static string keyLeagueID = "EventLeague/LeagueID";
    protected static string keyFinished = "EventLeague/Finished";
    protected static string keyChampionship = "EventLeague/Championship";
    protected static string keyRoundCount = "EventLeague/RoundCount";
    protected static string keyCurRound = "EventLeague/CurRound";
    protected static string keyEntryNum = "EventLeague/NumEntry";
    protected static string keyFightMoney = "EventLeague/FightMoney";
    protected static string keyPrizeMoeny = "EventLeague/PrizeMoney";
    protected static string keyEarnedMoeny = "EventLeague/EarnedMoney";
    protected static string keyLeagueLevel = "EventLeague/LeagueLevel";
    protected static string keyLeagueAI = "EventLeague/LeagueAI";
    protected static string keyPeriod = "EventLeague/";

    /// <summary>
    /// Starts true, so a manager with no started or loaded league reports finished, and Save then
    /// writes only this flag.
    /// </summary>
    protected bool _Finished = true;
    protected bool _Championship = false;

    protected LeagueInfo _leagueInfo = null;
    protected ev_int _leagueLevel;
    protected LeagueLevelData _levelData = null;

    /// <summary>
    /// Holds the same LeagueEntry objects as _Entries, in ranking order; _Entries keeps schedule
    /// order, with the player at index 0 and match home/away values indexing into it.
    /// </summary>
    protected List<LeagueEntry> _Rankings = new List<LeagueEntry>();
    protected LeagueEntry[] _Entries = null;
    protected StatUpgradeInfo _UpgradeBackup = null;

    protected int _CurRound = 0;
    protected int _NumRound = 0;
    protected LeaguePeriod _CurPeriodInfo = null;

    protected LeagueEntry _Enemy = null;

    protected ev_int _EarnedMoney = 0;

    private bool _Reward;

    /// <summary>
    /// Read from Setting on first use of maxLeaveCount and cached; Reset sets it back to null so
    /// the next read fetches it again.
    /// </summary>
    protected static int? _MaxLeaveCount = null;

    public EventLeagueData CurrentLeague { get; private set; }

    protected EventLeagueRewardData _data = null;

    public Texture2D RewardTexture;

    /// <summary>
    /// Needs CurrentLeague set; the file name is the hash code of the info URL, under
    /// PlayerPrefsX.dirPath.
    /// </summary>
    public string ImageCachePath { get { return Path.Combine(PlayerPrefsX.dirPath, CurrentLeague.LeagueInfoUrl.GetHashCode().ToString()); } }

    public string leagueName
    {
        get { return leagueInfo != null ? leagueInfo.name : string.Empty; }
    }

    public EventLeagueRewardData RewardData
    {
        get { return _data; }
    }

    public string leagueID
    {
        get { return leagueInfo != null ? leagueInfo.EventLeagueID : string.Empty; }
    }

    public LeagueInfo leagueInfo
    {
        get { return _leagueInfo; }
    }

    public LeagueLevelData levelData
    {
        get { return _levelData; }
    }

    public int leagueLevel
    {
        get { return _leagueLevel; }
    }

    public LeagueEntry player
    {
        // Slot 0 is the player, because both SelectEntries and LoadEntries put the player there.
        get { return _Entries != null && _Entries.Length > 0 ? _Entries[0] : null; }
    }

    public LeagueEntry enemy
    {
        get { return _Enemy; }
    }

    public bool finished
    {
        get { return _Finished; }
        set { _Finished = value; }
    }

    public bool championship
    {
        get { return _Championship; }
    }

    public static int maxLeaveCount
    {
        get
        {
            if (!_MaxLeaveCount.HasValue)
            {
                _MaxLeaveCount = Setting.instance.GetIntValue("/setting/game/max_leave_count");
            }
            return _MaxLeaveCount.Value;
        }
    }

    public bool abusing
    {
        get
        {
            // Leaving event matches maxLeaveCount times or more counts as abusing, and
            // CalcPrizeMoney then pays 0.
            return SaveData.GetEventMatchLeaveCount() >= maxLeaveCount;
        }
    }

    public int playerRanking
    {
        // rankingIndex is zero-based, so the top entry reports 1; this needs player to be
        // non-null.
        get { return player.rankingIndex + 1; }
    }

    public int curRound
    {
        get { return _CurRound; }
    }

    public int numRound
    {
        get { return _NumRound; }
    }

    public LeaguePeriod curPeriodInfo
    {
        get { return _CurPeriodInfo; }
    }

    public int numEntries
    {
        get { return _Entries != null ? _Entries.Length : 0; }
    }

    public int fightMoney
    {
        get
        {
            return levelData != null ? levelData.fightMoney : 0;
        }
    }

    public int prizeMoney
    {
        get
        {
            return levelData != null ? levelData.prizeMoney : 0;
        }
    }

    public int[] rewardItems
    {
        get
        {
            if (levelData != null)
            {
                return levelData.prizeItems;
            }

            // Returns an empty array rather than null, so callers can iterate without a check.
            return new int[] { };
        }
    }

    public int earnedMoney
    {
        get { return _EarnedMoney; }
    }

    /// <summary>
    /// Match earnings plus the rank-based prize; with the prize of 0 that SetLeagueInfo sets, 300
    /// earned gives 300.
    /// </summary>
    public int GetTotalEarnedMoney() { 
        return earnedMoney + CalcPrizeMoney();
    }

    public LeagueEntry GetEntryByName(string name)
    {
        if (_Entries == null || _Entries.Length == 0)
        {
            return null;
        }

        foreach (LeagueEntry entry in _Entries)
        {
            if (entry.name == name)
            {
                return entry;
            }
        }
        return null;
    }

    public LeagueEntry GetEntryByIndex(int index)
    {
        // numEntries is 0 while _Entries is null, so any non-negative index then returns null.
        if (index < numEntries)
        {
            return _Entries[index];
        }
        return null;
    }

    /// <summary>
    /// Uses the position in _Rankings when it is in range; otherwise scans _Entries for an entry
    /// whose rankingIndex matches.
    /// </summary>
    public LeagueEntry GetEntryByRanking(int ranking)
    {
        if (_Rankings != null && ranking < _Rankings.Count)
        {
            return _Rankings[ranking];
        }
        foreach (LeagueEntry entry in _Entries)
        {
            if (ranking == entry.rankingIndex)
            {
                return entry;
            }
        }
        return null;
    }

    public bool isChampionship
    {
        // True on the final round until the championship is decided; for example, numRound 5 and
        // curRound 5 with _Championship false gives true.
        get { return curRound >= numRound && !_Championship ? true : false; }
    }


    public ev_bool isAwarding
    {
        get
        {
            // True in the window after _Championship is set by OnChampionshipOver or
            // SetCurrentRound and before EndLeague marks the league finished.
            return !_Finished && _Championship;
        }
    }

    public bool isNeedCure
    {
        get
        {
            return SaveData.GetCondition() < Constants.instance.cureWarning;
        }
    }

    public int cureFee
    {
        get
        {
            return levelData != null ? levelData.cureFee : 0;
        }
    }

    /// <summary>
    /// Returns the run to round 1 with condition 100 and no leaves. It doesn't clear _Entries,
    /// _Rankings, _levelData or CurrentLeague, and it writes no EventLeague/ key, so callers Save
    /// afterwards.
    /// </summary>
    void Reset()
    {
        _Finished = false;
        _Championship = false;
        _EarnedMoney = 0;
        _leagueLevel = 0;
        _MaxLeaveCount = null;
        _NumRound = 0;
        _CurRound = 1;
        _leagueInfo = null;
        SaveData.SetCondition(100);
        SaveData.SetEventMatchLeaveCount(0);
    }

    /// <summary>
    /// Order matters: Reset first, then SetLeagueInfo sets the leagueLevel that SelectEntries
    /// reads, then the schedule is sized from numEntries, and only then Save. The NPC count comes
    /// from the chosen difficulty, so the league holds that many NPCs plus the player.
    /// </summary>
    public void NewLeague(string id, int level)
    {
        Reset();
        SetLeagueInfo(id, level);

        if (leagueInfo == null) return;

        SelectEntries(CurrentLeague.LeagueDifficultData[level].NpcDatas.Count);
        ArrangeMatches(leagueInfo.numTurn);
        Save();

        // Clears the newest-league marker once the player starts that league.
        if (leagueInfo.EventLeagueID == SaveData.GetNewestEventLeague())
            SaveData.SetNewestEventLeague(string.Empty);

        FlurryHelper.OnEventLeagueStart(CurrentLeague.LeagueID, CurrentLeague.LeagueDifficultData[level].DIffID);
    }

    public bool EventLeagueActive()
    {
        if (CheckEventLeagueActive()) return true;
        return false;
    }

    public void AbandonLeague()
    {
        // Logging runs before Reset, because Reset nulls leagueInfo and sets curRound to 1, which
        // would empty leagueID and change the logged round.
        CologHelper.OnEndLeague(leagueID, playerRanking, curRound, SaveData.GetEventMatchLeaveCount(), true);

        FlurryHelper.OnLeagueAbandon(leagueID, leagueLevel);
        Reset();
        // Saved as finished: the league's id stays saved, so a restart keeps its cooldown and points.
        _Finished = true;
        Save();
    }

    public void EndLeague()
    {
        // Called from OnAwardingEnd; it is logged before Reset for the same reason as in
        // AbandonLeague.
        CologHelper.OnEndLeague(leagueID, playerRanking, curRound, SaveData.GetEventMatchLeaveCount(), false);
        Reset();
        _Finished = true;
        Save();
    }

    /// <summary>
    /// Stores, for each difficulty index, now plus that difficulty's LeagueTermSecs; a term of
    /// 86400 seconds stores a time one day ahead. If the league's end time has passed and nothing
    /// is awaiting awarding, Load runs again to fetch the next league.
    /// </summary>
    public void RefreshTerm()
    {
        int i = 0;
        foreach (EventLeagueDifficultData difficultData in CurrentLeague.LeagueDifficultData)
        {
            DateTime termTime = EventLeagueHelper.Instance.UTC_NOW.AddSeconds(difficultData.LeagueTermSecs);
            SaveData.SetEventLeagueTerm(i++, termTime);
        }

        if (DateTime.Compare(CurrentLeague.LeagueEndTime, EventLeagueHelper.Instance.UTC_NOW) <= 0
            && isAwarding == false)
        {
            Load();
        }
    }

    public void Save()
    {
        // The finished flag is always written. When it is true, the other keys keep whatever
        // values they held before.
        PlayerPrefsX.SetBool(keyFinished, _Finished);

        if (_Finished)
        {
            return;
        }

        PlayerPrefsX.SetString(keyLeagueName, leagueName);
        PlayerPrefsX.SetString(keyLeagueID, leagueID);
        PlayerPrefsX.SetInt(keyLeagueLevel, leagueLevel);
        PlayerPrefsX.SetBool(keyChampionship, _Championship);
        PlayerPrefsX.SetInt(keyRoundCount, numRound);
        PlayerPrefsX.SetInt(keyCurRound, curRound);

        PlayerPrefsX.SetInt(keyFightMoney, fightMoney);
        PlayerPrefsX.SetInt(keyPrizeMoeny, prizeMoney);

        PlayerPrefsX.SetInt(keyEarnedMoeny, earnedMoney);

        SaveEntries();
    }


    /// <summary>
    /// The count is stored before the entries so LoadEntries knows how many slots to read. Each
    /// entry saves itself under its array index, so the order of _Entries is the order that is
    /// restored.
    /// </summary>
    protected void SaveEntries()
    {
        if (numEntries == 0)
        {
            Debug.Log("No Entry");
            return;
        }

        int i = 0;
        PlayerPrefsX.SetInt(keyEntryNum, _Entries.Length);
        foreach (LeagueEntry entry in _Entries)
        {
            entry.EventLeagueSave(i++);
        }
    }

    /// <summary>
    /// Only the finished flag, the id and the level are read at once; everything else happens in
    /// the request callback, so the state is incomplete until that callback runs.
    /// </summary>
    public void Load()
    {
        if (EventLeagueHelper.Instance == null)
            return;

        _Finished = PlayerPrefsX.GetBool(keyFinished, true);
        string leagueId = PlayerPrefsX.GetString(keyLeagueID, null);
        int level = PlayerPrefsX.GetInt(keyLeagueLevel, 0);
        EventLeagueHelper.Instance.RequestEventLeague((result, contents) =>
        {
            // Request failed: ask for the saved league's reward, wipe the saved run and drop
            // CurrentLeague, so GetLeagueNameString shows either the award text or the no-league
            // text.
            if (result.IsSuccess == false)
            {
                RequestReward(leagueId);
                ResetPrevLeague();
                Save();

                leagueId = string.Empty;
                SetLeagueInfo(leagueId, level);
                CurrentLeague = null;

                GUIEventHandler.instance.MenuPanel.OnceUpdateName();
                return;
            }

            CurrentLeague = JsonMapper.ToObject<EventLeagueData>(contents.ToJson());
            // The info image comes from the file cache or a download; on failure, RewardTexture
            // falls back to a 1x1 texture so it is never left unset by this call.
            GetEventLeagueInfo((download_result, texture) =>
            {
                if (download_result.IsSuccess)
                {
                    RewardTexture = texture;
                }
                else
                {
                    RewardTexture = new Texture2D(1, 1);
                }
            });

            // No saved id means no earlier run, so only a reward check is made.
            if (leagueId == null)
            {
                RequestReward(leagueId);
                return;
            }
            // The saved id belongs to a different league, so the previous league's reward is
            // requested; the saved run is wiped further down, after the values are read.
            if (leagueId.Equals(CurrentLeague.LeagueID) == false)
            {
                RequestReward(leagueId);
            }

            _Championship = PlayerPrefsX.GetBool(keyChampionship, false);


            _NumRound = PlayerPrefsX.GetInt(keyRoundCount, 0);

            _EarnedMoney = PlayerPrefsX.GetInt(keyEarnedMoeny, 0);

            SetLeagueInfo(leagueId, level);
            if (leagueId == null) return;

            // The saved run belongs to an older league: wipe it, delete the stored terms and
            // rebuild the league info. LoadEntries then reads a count of 0, because
            // ResetPrevLeague stored it.
            if (CurrentLeague.LeagueID.Equals(leagueId) == false)
            {
                ResetPrevLeague();
                Save();
                ResetTerms();

                leagueId = string.Empty;
                SetLeagueInfo(leagueId, level);
            }

            LoadEntries();

            // The round is restored last, because SetCurrentRound needs numRound and the loaded
            // entries to pick the enemy.
            SetCurrentRound(PlayerPrefsX.GetInt(keyCurRound, 0));

            GUIEventHandler.instance.MenuPanel.OnceUpdateName();
        });
    }

    /// <summary>
    /// Stores the reward for league id in _data when the server answers with success; if parsing
    /// throws, _data keeps its earlier value. A non-null _data makes GetLeagueNameString show the
    /// award text until ResetReward.
    /// </summary>
    void RequestReward(string id)
    {

        EventLeagueHelper.Instance.RequestReward(id, (Reward_result, Reward_contents) =>
        {
            if (Reward_result.IsSuccess == false)
                return;
            try
            {
                _data = JsonMapper.ToObject<EventLeagueRewardData>(Reward_contents.ToJson());

                Debug.Log(_data.RewardType);
                Debug.Log(_data.RewardValue);

                FlurryHelper.OnEventLeagueReward(id, _data.RewardType, _data.RewardValue);
                FlurryHelper.OnEventLeagueTotalScore(id, SaveData.GetEventLeagueRankPts());
            }
            catch
            {
            }
        });

    }

    /// <summary>
    /// Deletes the term for each difficulty index, the same indices that RefreshTerm writes.
    /// </summary>
    void ResetTerms()
    {
        int i = 0;
        foreach (EventLeagueDifficultData difficultData in CurrentLeague.LeagueDifficultData)
        {
            SaveData.DeleteEventLeagueTerm(i++);
        }
    }

    public void ResetReward()
    {
        _data = null;
    }

    /// <summary>
    /// Always replaces _leagueInfo, so leagueInfo is non-null afterwards even with no
    /// CurrentLeague. The id and name are copied from CurrentLeague, and levelData gets the same
    /// fixed values for every league and level: cure fee 50, fight money 170, prize 0 and
    /// multipliers of 1.
    /// </summary>
    void SetLeagueInfo(string id, int level)
    {
        _leagueInfo = new LeagueInfo();
        if (CurrentLeague == null)
        {
            Debug.Log("CurrentLeague is Empty ");
            return;
        }

        _leagueInfo._EventLeagueID = CurrentLeague.LeagueID;
        _leagueInfo._Name = CurrentLeague.LeagueName;
        _levelData = new LeagueLevelData();
        _levelData._CureFee = 50;
        _levelData._Handlers = new LeagueLevelHandler();
        _levelData.handlers._AttackPower = 1f;
        _levelData.handlers._HP = 1f;
        _levelData._PrizeMoney = 0;
        _levelData._FightMoney = 170;

        _leagueLevel = level;
    }

    public void SetCurrentRound(int r)
    {
        _CurRound = r;

        // Before the last round, the current period's matches are loaded and the enemy is the
        // away side of match 0, the player's.
        if (r < numRound)
        {
            _CurPeriodInfo = new LeaguePeriod();
            _CurPeriodInfo.Load(keyPeriod, _CurRound);
            _Enemy = GetEntryByIndex(_CurPeriodInfo.matches[0].away);
            return;
        }

        if (player == null)
        {
            return;
        }

        // From the last round on, a player ranked third or lower (rankingIndex above 1) goes
        // straight to the championship-decided state without a final.
        if (player.rankingIndex > 1)
        {
            _Championship = true;
            return;
        }

        // A player in the top two faces the other one: rankingIndex 1 faces ranking 0, and
        // rankingIndex 0 faces ranking 1.
        _Enemy = GetEntryByRanking(player.rankingIndex == 1 ? 0 : 1);
    }

    /// <summary>
    /// Zeroes the stored count, rounds and earnings and marks the league finished both in memory
    /// and in PlayerPrefsX, so a later Load sees no entries; it also zeroes the rank points and
    /// last champion level kept in SaveData.
    /// </summary>
    protected void ResetPrevLeague()
    {
        Reset();
        PlayerPrefsX.SetInt(keyEntryNum, 0);
        PlayerPrefsX.SetBool(keyChampionship, false);
        PlayerPrefsX.SetInt(keyRoundCount, 0);
        PlayerPrefsX.SetInt(keyEarnedMoeny, 0);
        SaveData.SetEventLeagueRankPts(0);
        PlayerPrefsX.SetBool(keyFinished, true);
        SaveData.SetLastleagueChampionLevel(0);
        _Finished = true;
    }

    /// <summary>
    /// Entries are restored by index. Slot 0's name, country and isPlayer are then overwritten from
    /// the current profile, and the rankings are rebuilt from the restored entries.
    /// </summary>
    protected void LoadEntries()
    {
        int numEntries = PlayerPrefsX.GetInt(keyEntryNum, 0);
        if (numEntries == 0)
        {
            return;
        }

        _Entries = new LeagueEntry[numEntries];
        for (int i = 0; i < numEntries; i++)
        {
            _Entries[i] = new LeagueEntry(string.Empty);
            _Entries[i].EventLeagueLoad(i);
        }

        _Entries[0].name = SaveData.GetPlayerName();
        _Entries[0].country = SaveData.GetPlayerCountry();
        _Entries[0].isPlayer = true;

        InitRankingEntries();
    }

    /// <summary>
    /// _Rankings holds the same references as _Entries, so a ranking change on an entry shows in
    /// both collections.
    /// </summary>
    protected void InitRankingEntries()
    {
        _Rankings.Clear();
        foreach (var entry in _Entries)
        {
            _Rankings.Add(entry);
        }


        // The initial order uses RankingIndexComparer, while UpdateRangking later uses
        // RankingComparer.
        _Rankings.Sort(new RankingIndexComparer());

    }

    /// <summary>
    /// Makes maxEntry + 1 slots, with the player at 0 and NPCs at 1 to maxEntry. The NPC in slot k
    /// takes the sorted NPC data at k - 1 and has rankingIndex k. The id from
    /// SelectEventLeagueEntries only goes to the constructor; the name is taken from NpcDispName.
    /// </summary>
    protected void SelectEntries(int maxEntry)
    {
        int index = 0;
        _Entries = new LeagueEntry[maxEntry + 1];
        _Rankings.Clear();

        string playerName = SaveData.GetPlayerName();
        _Entries[index++] = new LeagueEntry(playerName);
        _Entries[0].isPlayer = true;
        _Entries[0].country = SaveData.GetPlayerCountry();

        BoxerAssociation association = GameManager.theAssociation;

        string[] ids = GameEventHandler.SelectEventLeagueEntries(maxEntry);

        List<EventLeagueNpcData> LeagueNPCData = CurrentLeague.LeagueDifficultData[leagueLevel].NpcDatas;
        EventNPCDataComparer eventNPCComparer = new EventNPCDataComparer();
        // List.Sort works in place, so the difficulty's NPC list inside CurrentLeague stays sorted
        // afterwards.
        LeagueNPCData.Sort(eventNPCComparer);

        foreach (string id in ids)
        {

            // The AI attribute is used here only for the entry's country.
            EnemyAttribute eventAI = association.GetAttribute(LeagueNPCData[index - 1].NpcAI);

            LeagueEntry entry = new LeagueEntry(id);
            entry.rankingIndex = index;
            entry.country = eventAI.country;
            entry.rankingPoints = LeagueNPCData[index - 1].NpcRankingPts;
            entry.name = LeagueNPCData[index - 1].NpcDispName;
            entry.EventLeagueAI = LeagueNPCData[index - 1].NpcAI;
            entry.NpcID = LeagueNPCData[index - 1].NpcID;

            _Entries[index++] = entry;
        }
        InitRankingEntries();
    }

    /// <summary>
    /// Replaces any pending event-league notification with one due after the term of the next
    /// difficulty: level + 1 when IsClear, capped at the last index. With 4 difficulties, clearing
    /// level 2 gives 3, and clearing level 3 stays at 3.
    /// </summary>
    public void RegisterLocalPush(bool IsClear)
    {
        if (CurrentLeague == null)
            return;
        if (Option.instance.localPush)
        {

            RalratiaHelper.unregisterLocalPush(RalratiaHelper.LocalPushIDType.EVENTLEAGUE);
            TimeSpan timespan;

            int difficultCnt = CurrentLeague.LeagueDifficultData.Count - 1;
            int IsClearPlus = IsClear ? 1 : 0;
            int diffCount = leagueLevel + IsClearPlus >= difficultCnt ? difficultCnt : leagueLevel + IsClearPlus;

            DateTime utcNow = EventLeagueHelper.Instance.UTC_NOW;
            DateTime endTime = utcNow.AddSeconds(CurrentLeague.LeagueDifficultData[diffCount].LeagueTermSecs);
            timespan = endTime - utcNow;

            string message = string.Format(StringTable.instance.GetItem(StringTable.StringId.LocalPush_EventLeague_Message), CurrentLeague.LeagueDifficultData[diffCount].DiffName);

            // Only the text after the last ']' is shown in the notification.
            string[] splitMessage = message.Split(']');

            RalratiaHelper.registerLocalPush(StringTable.instance.GetItem(StringTable.StringId.LocalPush_EventLeague_Title),
                                            splitMessage[splitMessage.Length - 1], (int)timespan.TotalSeconds,
                                            RalratiaHelper.LocalPushIDType.EVENTLEAGUE);


            // The due time is stored as DateTime.ToBinary.
            PlayerPrefsX.SetLong("NotificationLeage", EventLeagueHelper.Instance.UTC_NOW.Add(timespan).ToBinary());
        }
    }


    /// <summary>
    /// The schedule is saved under keyPeriod so SetCurrentRound can load each period; numRound
    /// becomes the period count and the run starts at round 1.
    /// </summary>
    protected void ArrangeMatches(int numTurn)
    {
        LeagueScheduler scheduler = new LeagueScheduler();
        scheduler.NewLeague(numEntries, numTurn);
        scheduler.Save(keyPeriod);
        _NumRound = scheduler.periods.Count;

        SetCurrentRound(1);
    }

    /// <summary>
    /// Match 0 of each period is the player's and is settled in OnGameOver, so the loop starts at
    /// 1. Rankings are re-sorted before the round advances, so the final round's SetCurrentRound
    /// sees the updated rankingIndex.
    /// </summary>
    protected void Proceed()
    {
        if (curPeriodInfo != null)
        {
            for (int i = 1; i < curPeriodInfo.matches.Length; i++)
            {
                int home = curPeriodInfo.matches[i].home;
                int away = curPeriodInfo.matches[i].away;

                LeagueEntry h = GetEntryByIndex(home);
                LeagueEntry a = GetEntryByIndex(away);
                bool hw = true, hk = true;

                // hw and hk start true and are set by CalcMatchResult from both sides' ranking
                // points and points; the away side gets !hw with the same hk.
                GameEventHandler.CalcMatchResult(ref hw, ref hk, h.rankingPoints, a.rankingPoints, h.points, a.points);
                h.OnGameOver(hw, hk);
                a.OnGameOver(!hw, hk);
            }

        }

        UpdateRangking();
        SetCurrentRound(curRound + 1);
    }

    public int CalcPrizeMoney()
    {
        if (abusing)
        {
            return 0;
        }

        // The share shrinks linearly with rank and is truncated: prize × (numEntries −
        // rankingIndex) / numEntries. With a prize of 1000 and 8 entries, rankingIndex 2 gets 750,
        // first gets 1000 and last gets 125.
        return (int)((float)(prizeMoney * (numEntries - player.rankingIndex)) / numEntries);
    }


    /// <summary>
    /// Sorts by RankingComparer, then passes each position, starting at 0, to that entry's
    /// UpdateRanking.
    /// </summary>
    protected void UpdateRangking()
    {
        if (numEntries == 0)
        {
            return;
        }

        _Rankings.Sort(new RankingComparer());

        int ranking = 0;
        foreach (var entry in _Rankings)
        {
            entry.UpdateRanking(ranking++);
        }
    }

    /// <summary>
    /// The winner takes slot 0 and the loser slot 1 in _Rankings, and other slots are left as they
    /// were. _Championship set with _Finished false puts the manager in isAwarding.
    /// </summary>
    public void OnChampionshipOver(bool win)
    {
        player.rankingIndex = win ? 0 : 1;
        enemy.rankingIndex = win ? 1 : 0;

        _Rankings[player.rankingIndex] = player;
        _Rankings[enemy.rankingIndex] = enemy;

        _Championship = true;
    }

    /// <summary>
    /// In a regular round, the player's match is applied to both sides, then Proceed settles the
    /// rest of the period and advances the round; in the final, the championship is settled. The
    /// earnings then follow.
    /// </summary>
    public void OnGameOver(bool win, bool ko)
    {
        if (curRound < numRound)
        {
            LeagueEntry a = GetEntryByIndex(curPeriodInfo.matches[0].away);
            player.OnGameOver(win, ko);
            a.OnGameOver(!win, ko);
            Proceed();
        }
        else
        {
            OnChampionshipOver(win);
        }


        _EarnedMoney = 0;

        _EarnedMoney += GameManager.instance.curGameMode.GetRewardValue(eRewardType.OFFENSE, false);
        _EarnedMoney += GameManager.instance.curGameMode.GetRewardValue(eRewardType.DEFENSE, false);
        _EarnedMoney += GameManager.instance.curGameMode.GetRewardValue(eRewardType.BONUS, false);
        _EarnedMoney += GameManager.instance.matchMission.reward;


        // This game's rewards are scaled by the enemy's upgrade total over the maximum and by
        // (leagueLevel + 1) squared, then rounded: 200 raw, enemy at 50 of 100 points and level 1
        // gives 200 × 0.5 × 4 = 400.
        _EarnedMoney = Mathf.RoundToInt((_EarnedMoney * ((float)GameManager.instance.enemy.upgrades.GetTotalPoint() / (float)Constants.instance._statusTotalPointMax))
                                        * Mathf.Pow(leagueLevel + 1, 2));
        // The stored total is read before Save overwrites it, so the saved value is the running
        // sum of all games.
        _EarnedMoney += PlayerPrefsX.GetInt(keyEarnedMoeny);


        Save();
    }

    /// <summary>
    /// Adds CalcPrizeMoney to the coins (0 when abusing), then records the player's ranking for
    /// leagueID.
    /// </summary>
    public void WinningReward()
    {
        int futureMoney = CalcPrizeMoney();


        int money = SaveData.GetCoin();
        money += futureMoney;
        SaveData.SetCoin(money);

        SaveData.SaveLeagueResult(leagueID, player.rankingIndex);

        FlurryHelper.OnLeagueEnd(leagueID, leagueLevel, player.rankingIndex + 1);
        GameManager.instance.achievementManager.OnLeagueOver();
    }

    public void OnAwardingEnd()
    {
        EndLeague();
    }

    // 이벤트리그 이름.
    public string GetLeagueNameString()
    {
        // Checked in priority order: a stored champion reward or a pending server reward both show
        // the award text, an active league shows its name, and otherwise the no-league text is
        // shown.
        string _EventLeagueNameString;

        // 우승시, 또는 진출한 보상이 남아있을 경우.
        if (SaveData.GetChampionReward() != null)
        {
            _EventLeagueNameString = StringTable.instance.GetItem(StringTable.StringId.UIText_EventLeague_GetAward);
        }
        else if (CheckEventLeagueReward())
        {           
            _EventLeagueNameString = StringTable.instance.GetItem(StringTable.StringId.UIText_EventLeague_GetAward);
        }
        else if(CheckEventLeagueActive())
        {
            _EventLeagueNameString = CurrentLeague.LeagueName;
        }
        else
        {
            _EventLeagueNameString =  StringTable.instance.GetItem(StringTable.StringId.UIText_EventLeague_NoLeague);
        }
        return _EventLeagueNameString;

    }

    private bool CheckEventLeagueReward()
    {
        if (_data != null) return true;
        return false;
    }

    private void EndPopup()
    {
        GUIEventHandler.instance.EndPopup();
    }

    /// <summary>
    /// Active means CurrentLeague is loaded and now is strictly after its start time; only the
    /// start time is compared.
    /// </summary>
    private bool CheckEventLeagueActive()
    {
        if (CurrentLeague == null) return false;
        DateTime utcNow = EventLeagueHelper.Instance.UTC_NOW;
        if (DateTime.Compare(utcNow, CurrentLeague.LeagueStartTime) <= 0) return false;
        return true;
    }

    /// <summary>
    /// Reaches the shared manager through GameManager.eventLeagueManager; it needs CurrentLeague
    /// loaded and a valid level index.
    /// </summary>
    public static string GetLeagueLevelString(int level)
    {
        return GameManager.eventLeagueManager.CurrentLeague.LeagueDifficultData[level].DiffName;
    }

    public static int GetLeagueRankingCount(string leagueId, int ranking)
    {
        int[] result = SaveData.GetLeagueResult(leagueId);
        if (result == null || result.Length == 0)
        {
            return 0;
        }

        // Out-of-range rankings are clamped to the array: ranking 10 on a 3-element result reads
        // result[2]. A missing or empty result gives 0.
        ranking = Mathf.Clamp(ranking, 0, result.Length - 1);
        return result[ranking];
    }

    private Texture2D LoadCacheFromFile()
    {
        byte[] serializedCache = File.ReadAllBytes(ImageCachePath);

        // The texture is created at InfoTextureSize, but LoadImage resizes it to the size of the
        // image in the file.
        Texture2D texture = new Texture2D((int)EventLeagueHelper.Instance.InfoTextureSize.x, (int)EventLeagueHelper.Instance.InfoTextureSize.y, TextureFormat.ARGB32, false);
        texture.LoadImage(serializedCache);
        return texture;
    }

    private void SaveCacheToFile(Texture2D texture)
    {
        File.WriteAllBytes(ImageCachePath, texture.EncodeToPNG());
    }

    /// <summary>
    /// A cached file wins: the callback runs at once with the file's texture and a result built
    /// with ERR_COMMUNICATION_COMPLETE. Otherwise the image is downloaded and cached on success,
    /// and the download result is passed on either way.
    /// </summary>
    public void GetEventLeagueInfo(Action<TallenorResult, Texture2D> result)
    {
        if (File.Exists(ImageCachePath))
        {
            if (result != null)
            {
                result(new TallenorResult(TallenorResult.ERROR_CODE.ERR_COMMUNICATION_COMPLETE, string.Empty), LoadCacheFromFile());
            }
            return;
        }

        EventLeagueHelper.Instance.DownloadLeagueInfo(EventLeagueHelper.Instance.GetImageUrl(CurrentLeague.LeagueInfoUrl), (download_result, texture) =>
        {
            if (download_result.IsSuccess)
            {
                SaveCacheToFile(texture);
            }
            if (result != null)
            {
                result(download_result, texture);
            }
        });
    }
}

/// <summary>
/// JSON shape of one NPC in a difficulty's NpcDatas; each property maps to the JSON key named in
/// its JsonAttrib.
/// </summary>
public class EventLeagueNpcData
{
    [JsonAttrib(Name = "NpcID")]
    public string NpcID { get; set; }

    [JsonAttrib(Name = "NpcDispName")]
    public string NpcDispName { get; set; }

    [JsonAttrib(Name = "CostumeIDs")]
    public List<int> CostumeIDs { get; set; }

    [JsonAttrib(Name = "NpcAI")]
    public string NpcAI { get; set; }

    [JsonAttrib(Name = "NpcRankingPts")]
    public int NpcRankingPts { get; set; }

    public override string ToString()
    {
        string result = string.Empty;
        // Needs CostumeIDs non-null; every element, including the last, is followed by ", ".
        foreach (int listElem in CostumeIDs)
        {
            result += listElem + ", ";
        }

        return string.Format("NpcID : {0}\nNpcDispName : {1}\nCostumeIds : {2}\nNpcAI : {3}\nNpcRankingPts : {4}\n"
            , NpcID, NpcDispName, result, NpcAI, NpcRankingPts);
    }

}

/// <summary>
/// The parameterless constructor lets JsonMapper.ToObject build the object; the other constructor
/// fills all three fields directly.
/// </summary>
public class EventLeagueRewardData
{
    public EventLeagueRewardData()
    {
    }

    public EventLeagueRewardData(int score, int value, string type)
    {
        ConditionScore = score;
        RewardValue = value;
        RewardType = type;
    }

    [JsonAttrib(Name = "ConditionScore")]
    public int ConditionScore { get; set; }

    [JsonAttrib(Name = "RewardValue")]
    public int RewardValue { get; set; }

    [JsonAttrib(Name = "RewardType")]
    public string RewardType { get; set; }

    public override string ToString()
    {
        return string.Format("ConditionScore : {0}\nRewardValue : {1}\nRewardType : {2}\n", ConditionScore, RewardValue, RewardType);
    }
}

/// <summary>
/// Marked Serializable so its public fields can be set in the Unity inspector; Do runs the action
/// chosen by _Type.
/// </summary>
[Serializable]
public class EventSoundPlay
{
    public enum PlayStyle
    {
        PLAY = 0,
        RANDOM = 1,
        STOP = 2
    }

    public string _name;
    public string _comment;
    public PlayStyle _Type;
    public SoundPlayInfo[] _Sounds;

    public string name { get { return _name; } }
    public string comment { get { return _comment; } }

    public void Do()
    {
        switch (_Type)
        {
            case PlayStyle.PLAY:
                Play();
                break;

            case PlayStyle.RANDOM:
                Random();
                break;

            case PlayStyle.STOP:
                Stop();
                break;
        }
    }


    public void Play()
    {
        SoundManager manager = SoundManager.instance;
        if (null == manager) return;

        foreach (var obj in _Sounds)
        {
            // PLAY uses only the first sound index, and entries with no indices are skipped.
            if (0 == obj._SoundIndex.Length) continue;

            int index = obj._AudioIndex;

            // The volume is set on the audio index before each sound plays.
            manager.SetAudioVolume(index, obj._Volume);
            manager.PlaySound1(index, obj._SoundIndex[0], obj._Loop);
        }
    }

    public void Random()
    {
        SoundManager manager = SoundManager.instance;
        if (null == manager) return;

        foreach (var obj in _Sounds)
        {
            // RANDOM needs at least two indices and picks the sound from the range given by the
            // first two.
            if (2 > obj._SoundIndex.Length) continue;

            int index = obj._AudioIndex;
            int sound = CommonAction.RandomValue(obj._SoundIndex[0], obj._SoundIndex[1]);

            manager.SetAudioVolume(index, obj._Volume);
            manager.PlaySound1(index, sound, obj._Loop);
        }
    }

    public void Stop()
    {
        SoundManager manager = SoundManager.instance;
        if (null == manager) return;

        // STOP stops every listed audio index, whatever its sound indices hold.
        foreach (var obj in _Sounds)
        {
            manager.StopSound(obj._AudioIndex);
        }
    }
}
