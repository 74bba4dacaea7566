/*
 * Runs one league season for the player and keeps it in PlayerPrefsX between sessions. NewLeague
 * resets state, fills the entry table with the player in slot 0 and the opponents after it, and
 * has LeagueScheduler build a shuffled round-robin schedule, which is saved per period. Each
 * OnGameOver records the player's match, and Proceed simulates the other matches of that period,
 * re-ranks and moves to the next round. After the last round the top two play a championship.
 * WinningReward pays out, and EndLeague marks the season finished. Load restores an unfinished
 * season from the saved keys.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LeagueManager
{
	/// <summary>
	/// PlayerPrefsX keys written by Save and read by Load; both sides must use the same key for
	/// each value.
	/// </summary>
	protected static string keyLeagueName = "WorldSeries/LeagueName";
	protected static string keyFinished = "WorldSeries/Finished";
	protected static string keyChampionship = "WorldSeries/Championship";
	protected static string keyRoundCount = "WorldSeries/RoundCount";
	protected static string keyCurRound = "WorldSeries/CurRound";
	protected static string keyEntryNum = "WorldSeries/NumEntry";
	protected static string keyFightMoney = "WorldSeries/FightMoney";
	protected static string keyPrizeMoeny = "WorldSeries/PrizeMoney";
	protected static string keyEarnedMoeny = "WorldSeries/EarnedMoney";
	protected static string keyLeagueLevel = "WorldSeries/LeagueLevel";
	/// <summary>
	/// Prefix shared by ArrangeMatches, which saves the schedule, and SetCurrentRound, which loads
	/// one period per round, so both address the same stored periods.
	/// </summary>
	protected static string KeyPeriod = string.Empty;

    protected LeagueInfo 	_leagueInfo;
    protected int           _leagueLevel;
    protected LeagueLevelData _levelData;
    protected LeagueEntry[] _Entries;
	protected List<LeagueEntry> _Rankings = new List<LeagueEntry>();
    protected StatUpgradeInfo _UpgradeBackup;
    protected bool	_Championship;
	protected bool _Finished = true;
    protected int _CurRound;
    protected int _NumRound;
    protected LeaguePeriod _CurPeriodInfo;
    protected LeagueEntry _Enemy;
    protected int _EarnedMoney;
    /// <summary>
    /// Static cache shared by every LeagueManager; Reset sets it back to null, so the next read
    /// fetches the setting again.
    /// </summary>
    protected static int? _MaxLeaveCount;

	public	string leagueName
	{
		get		{ return leagueInfo != null ? leagueInfo.displayName : string.Empty;	}
	}

    public	string leagueID
    {
        get     { return leagueInfo != null ? leagueInfo.id : string.Empty;     }
    }

    public LeagueInfo leagueInfo
    {
        get 
        {
            return this._leagueInfo;
        }
    }

    public LeagueLevelData levelData
    {
        get
        {
            return this._levelData;
        }
    }

    public int leagueLevel
    {
        get { return _leagueLevel; }
    }

	public LeagueEntry player
	{
		// Slot 0 holds the player in both SelectEntries and LoadEntries.
		get		{ return (_Entries != null && _Entries.Length > 0) ? _Entries[0] : null;	}
	}

    public LeagueEntry enemy
    {
        get
        {
            return _Enemy;
        }
    }

    public bool finished
    {
        get { return _Finished; }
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
                // Fetched from Setting only on the first read after start-up or Reset, then served
                // from the cache.
                _MaxLeaveCount = Setting.instance.GetIntValue("/setting/game/max_leave_count");
            }

            return _MaxLeaveCount.Value;
        }
    }

    public bool abusing
    {
        // The player counts as abusing once the stored match-leave count reaches the limit;
        // CalcPrizeMoney then pays nothing.
        get { return SaveData.GetMatchLeaveCount() >= maxLeaveCount; }
    }

    public int playerRanking
    {
        // rankingIndex is zero-based, so an index of 0 gives ranking 1. This needs a player entry
        // to exist.
        get { return player.rankingIndex + 1; }
    }

    public int curRound
    {
        get { return _CurRound;    }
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
        get { return levelData != null ? levelData.fightMoney : 0; }
    }

    public int prizeMoney
    {
        get { return levelData != null ? levelData.prizeMoney : 0; }
    }

    public int[] rewardItems
    {
        get
        {
            // Returns an empty array rather than null when no level is set, so callers can iterate
            // without a check.
            if (levelData != null) return levelData.prizeItems;
            else return new int[0];
        }
    }

    public int earnedMoney
    {
        get { return _EarnedMoney; }
    }

    /// <summary>
    /// This is the same sum that WinningReward stores as the league's best money: the placement
    /// prize plus the match rewards gathered so far.
    /// </summary>
    public int GetTotalEarnedMoney()
    {
        int prize = CalcPrizeMoney();
        return prize + earnedMoney;
    }

    public LeagueEntry GetEntryByName(string name)
    {
        // Returns the first entry whose name matches; a later entry with the same name is never
        // reached.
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
        // Only the upper bound is checked, so the index must not be negative.
        if (index < this.numEntries)
        {
            return this._Entries[index];
        }

        return null;
    }

    public LeagueEntry GetEntryByRanking(int ranking)
    {
        // First looks the entry up by its position in the sorted _Rankings list. If the list is
        // too short, it falls back to scanning the entries' own rankingIndex.
        if (this._Rankings != null && ranking < this._Rankings.Count)
        {
            return this._Rankings[ranking];
        }

        foreach (LeagueEntry entry in this._Entries)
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
        get
        {
            // True only while the championship match is still pending: every round has been
            // played, and no championship result or skip has been recorded yet.
            return (curRound >= numRound && !_Championship) ? true : false;
        }
    }

    public bool isAwarding
    {
        // Between the championship being decided and EndLeague, the season is in its awarding
        // phase.
        get { return (!_Finished && _Championship); }
    }

    public bool isNeedCure
    {
        get { return SaveData.GetCondition() < Constants.instance.cureWarning; }
    }

    public int cureFee
    {
        get { return levelData != null ? levelData.cureFee : 0; }
    }

    /// <summary>
    /// Clears the season counters and flags, restores full condition and zeroes the leave count.
    /// _Entries, _Rankings and _Enemy stay as they are until NewLeague replaces them.
    /// </summary>
    void Reset()
    {
        _Finished = false;
        _Championship = false;
        _EarnedMoney = 0;
        _leagueLevel = 0;
        _MaxLeaveCount = null;
        _NumRound = 0;
        _CurRound = 0;

        SetLeagueInfo(string.Empty, 0);
       
        SaveData.SetCondition(100);
        SaveData.SetMatchLeaveCount(0);
    }

    /// <summary>
    /// The order matters here. Reset runs first, so condition and leave count start fresh.
    /// SelectEntries must come before ArrangeMatches, because the scheduler sizes its pairings from
    /// numEntries. Save runs last, so the stored state includes round 0.
    /// </summary>
    public void NewLeague(string id, int level)
    {
		Reset();
        SetLeagueInfo(id, level);

        if (this.leagueInfo == null)
        {
            return ;
        }

		// The opponent pool bounds come from the level data set by SetLeagueInfo.
		SelectEntries(leagueInfo.numEntries, levelData.pool.min, levelData.pool.max);
        ArrangeMatches(leagueInfo.numTurn);

		Save();

        // Starting the league that is flagged as newest clears that flag.
        if (this.leagueInfo.id == SaveData.GetNewestLeague())
        {
            SaveData.SetNewestLeague(string.Empty);
        }

        SaveData.SetNoticeNew("LeagueMode", false);
        FlurryHelper.OnLeagueStart(id, level);
    }

    /// <summary>
    /// Logged as abandoned before Reset wipes the ranking and round. Reset leaves _Finished false,
    /// so Save writes an unfinished season with zero rounds, and Load stops at its round-count
    /// check.
    /// </summary>
    public void AbandonLeague()
    {
        CologHelper.OnEndLeague(leagueID, playerRanking, curRound, SaveData.GetMatchLeaveCount(), true);
        FlurryHelper.OnLeagueAbandon(this.leagueID, this.leagueLevel);

        Reset();

        Save();
    }

    public void EndLeague()
    {
        CologHelper.OnEndLeague(leagueID, playerRanking, curRound, SaveData.GetMatchLeaveCount(), false);

        Reset();

        // Set after Reset, because Reset clears it. As a result, Save writes only the finished
        // flag.
        this._Finished = true;
        Save();
    }

    public void Save()
    {
        PlayerPrefsX.SetBool(keyFinished, finished);

        // A finished season stores nothing but the flag. Load returns as soon as it reads true, so
        // the older keys are ignored.
        if (finished) 
        {
			return;
		}

		PlayerPrefsX.SetString(keyLeagueName, leagueID);
        PlayerPrefsX.SetInt(keyLeagueLevel, leagueLevel);

        PlayerPrefsX.SetBool(keyChampionship, championship);

		PlayerPrefsX.SetInt(keyRoundCount, numRound);
		PlayerPrefsX.SetInt(keyCurRound, curRound);

		PlayerPrefsX.SetInt(keyFightMoney, fightMoney);
        PlayerPrefsX.SetInt(keyPrizeMoeny, prizeMoney);
		PlayerPrefsX.SetInt(keyEarnedMoeny, earnedMoney);

		// The schedule is not written here; ArrangeMatches stores it once when the league starts.
		SaveEntries();
    }

    protected void SaveEntries()
    {
		if (numEntries == 0) 
        {
			return;
		}

		int i = 0;
		// Each entry saves under its slot number, and LoadEntries rebuilds the array in that same
		// order.
		PlayerPrefsX.SetInt(keyEntryNum, _Entries.Length);

        foreach (LeagueEntry entry in _Entries)
        {
			entry.Save(i++);
		}
    }

    public void Load()
    {
        _Finished = PlayerPrefsX.GetBool(keyFinished, true);
        // A missing key defaults to finished, so a fresh install starts with no active league.
        if (_Finished) return;

        string leagueName = PlayerPrefsX.GetString(keyLeagueName, string.Empty);
        int leagueLevel = PlayerPrefsX.GetInt(keyLeagueLevel, 0);
        SetLeagueInfo(leagueName, leagueLevel);

        _Championship = PlayerPrefsX.GetBool(keyChampionship, false);

        _NumRound = PlayerPrefsX.GetInt(keyRoundCount, 0);
        // A season with no rounds, such as the one AbandonLeague leaves behind, restores its
        // league info but no entries.
        if (_NumRound == 0) return;

        _EarnedMoney = PlayerPrefsX.GetInt(keyEarnedMoeny, 0);

        LoadEntries();

        // This must follow LoadEntries, because SetCurrentRound reads the entries to choose the
        // enemy or the championship pairing.
        SetCurrentRound(PlayerPrefsX.GetInt(keyCurRound, 0));
    }

    /// <summary>
    /// If the league id is unknown, _leagueInfo becomes null, while the level data and level keep
    /// their previous values. If the level is unknown, _levelData is left as whatever GetLevelData
    /// returned, and _leagueLevel is unchanged.
    /// </summary>
    private void SetLeagueInfo(string id, int level)
    {
        this._leagueInfo = Constants.instance.GetLeagueInfo(id);

        if (this._leagueInfo == null)
        {
            Debug.LogWarning("The league doesn't exists : " + id);
            return;
        }

        this._levelData = this._leagueInfo.GetLevelData(level);

        if (this._levelData == null)
        {
            Debug.LogWarning("The league level doesn't exists : " + id);
            return;
        }

        this._leagueLevel = level;
    }

    public void SetCurrentRound(int r)
    {
		_CurRound = r;

        if (r < numRound)
        {
            _CurPeriodInfo = new LeaguePeriod();
            _CurPeriodInfo.Load(KeyPeriod, _CurRound);
            // Match 0 of every period has the player (entry 0) at home, so its away side is this
            // round's opponent.
            _Enemy = GetEntryByIndex(_CurPeriodInfo.matches[0].away);
        }
        else 
        {   // 챔피언십

            // Only ranking indices 0 and 1 play the championship. For anyone lower, the flag is
            // set at once and no enemy is chosen.
            if (player.rankingIndex > 1)
            {   // 3위 이하면 싸울 상대 지정을 미룬다.
                _Championship = true;
                return;
            }

            // Example: a player at index 1 faces the entry at index 0, and a player at index 0
            // faces the entry at index 1.
            int rank = (player.rankingIndex == 1) ? 0 : 1;

            foreach (LeagueEntry entry in _Entries)
            {
                if (entry.rankingIndex == rank) 
                {
                    _Enemy = entry;
                    break;
                }
            }
        }
    }

    protected void LoadEntries()
    {
		int entryNum = PlayerPrefsX.GetInt(keyEntryNum, 0);
        if (entryNum == 0) 
        {
		}

        _Entries = new LeagueEntry[entryNum];
        for (int i = 0; i < entryNum; i++)
        {
            _Entries[i] = new LeagueEntry(string.Empty);
            _Entries[i].Load(i);
        }

		// The stored name and country are replaced with the current profile values, so a renamed
		// player shows correctly.
		_Entries[0].name = SaveData.GetPlayerName();
		_Entries[0].country = SaveData.GetPlayerCountry();
        _Entries[0].isPlayer = true;

        InitRankingEntries();
    }

    /// <summary>
    /// Rebuilds _Rankings from every entry and sorts it with RankingIndexComparer, so
    /// position-based lookups in GetEntryByRanking line up with the entries.
    /// </summary>
    protected void InitRankingEntries()
    {
		_Rankings.Clear();
        foreach (LeagueEntry entry in _Entries)
        {
			_Rankings.Add(entry);
        }
		_Rankings.Sort(new RankingIndexComparer());
    }

    /// <summary>
    /// The request asks for one name fewer than maxEntry, because slot 0 is reserved for the
    /// player.
    /// </summary>
    protected void SelectEntries(int maxEntry, int rpMin, int rpMax)
    {
        int i = 0;
        _Entries = new LeagueEntry[maxEntry];
        _Rankings.Clear();

        // init player 
        string playerName = SaveData.GetPlayerName();
        _Entries[i++] = new LeagueEntry(playerName);
        _Entries[0].isPlayer = true;
        _Entries[0].country = SaveData.GetPlayerCountry();

    
        BoxerAssociation association = GameManager.theAssociation;
		string[] names = GameEventHandler.SelectLeagueEntries(maxEntry - 1, rpMin, rpMax);
        foreach (string name in names)
        {
            EnemyAttribute data = association.GetAttribute(name);

            LeagueEntry entry = new LeagueEntry(name);
            // Each opponent's starting ranking index is its slot number, 1 upwards.
            entry.rankingIndex = i;
			entry.country = data.country;
			entry.rankingPoints = data.rankingPoint;
            _Entries[i++] = entry;
        }

        InitRankingEntries();
    }

    // 리그전에 참가하는 선수 이름들과 매칭
    protected void ArrangeMatches(int numTurn)
    {
        // The number of rounds is the number of scheduled periods, which is numTurn times
        // (numEntries − 1).
        LeagueScheduler sc = new LeagueScheduler();
        sc.NewLeague(numEntries, numTurn);
        sc.Save(KeyPeriod);

        _NumRound = sc.periods.Count;
        if (_NumRound == 0)
        {
        }

        SetCurrentRound(0);
    }

    protected void Proceed()
    {
		Debug.Log( curPeriodInfo.matches.Length );
		if (curPeriodInfo != null) {
			// The loop starts at 1 because match 0 is the player's, and OnGameOver has already
			// recorded it.
			for( int i=1; i<curPeriodInfo.matches.Length; i++ ) {
				int home = curPeriodInfo.matches[i].home;
				int away = curPeriodInfo.matches[i].away;
				Debug.Log( home );
				LeagueEntry homeE = GetEntryByIndex(home);
				LeagueEntry awayE = GetEntryByIndex(away);
				
				bool win1 = true;
				bool win2 = true;
				Debug.Log( homeE );
				Debug.Log( awayE );
				// CalcMatchResult decides both flags from ranking points and league points. The
				// home side gets win1 and the away side gets its opposite, while the second flag
				// goes unchanged to both, like the ko flag in OnGameOver.
				GameEventHandler.CalcMatchResult(ref win1, ref win2, homeE.rankingPoints, awayE.rankingPoints, 
                                    homeE.points, awayE.points);

                homeE.OnGameOver( win1, win2 );
				awayE.OnGameOver( !win1, win2 );
			}
		}
        // Rankings are updated before the round advances. SetCurrentRound relies on them when the
        // last round leads into the championship.
        UpdateRangking();

        SetCurrentRound(curRound + 1);
    }

    public int CalcPrizeMoney()
    {
        if (abusing)
        {
            return 0;
        }

        // Pays the prize in proportion to finishing place. With a prize of 1000 and 8 entries,
        // index 0 gets 1000, index 3 gets 1000×5/8 = 625, and index 7 gets 125.
        return (int)((float)(this.prizeMoney * (this.numEntries - this.player.rankingIndex)) / (float)this.numEntries);
    }

    protected void UpdateRangking()
    {
        if (numEntries == 0) return ;

        // Sorts by RankingComparer, then writes each entry's new position back as its
        // rankingIndex.
        _Rankings.Sort( new RankingComparer());

        int i=0;
        foreach (LeagueEntry le in _Rankings)
        {
            le.UpdateRanking(i++);
        }
    }

    //------------------------------------
    // 우승자가 정해짐 
    //------------------------------------
    public void OnChampionshipOver(bool win)
    {
        if (player.rankingIndex <= 1 && enemy.rankingIndex > 1)
        {   // 플레이어가 챔피언십 경기를 할 수 없는 경우
        }

        // The winner takes index 0 and the loser index 1.
        player.rankingIndex = (win) ? 0 : 1;
        enemy.rankingIndex = (win) ? 1 : 0;

		// Both players were already in the top two slots, so writing both positions keeps
		// _Rankings consistent with their new indices.
		_Rankings[player.rankingIndex] = player;
		_Rankings[enemy.rankingIndex] = enemy;
        _Championship = true;
    }

    //------------------------------------
    // 리그전에서 한 경기가 끝났을 때의 처리 
    //------------------------------------
    public void OnGameOver(bool win, bool ko)
    {
        // Regular rounds update both sides of the player's match, then simulate the rest of the
        // period through Proceed. After the last round, the result decides the championship
        // instead.
        if(curRound < numRound)
        {
            LeagueEntry enemy = GetEntryByIndex(curPeriodInfo.matches[0].away);
            player.OnGameOver(win, ko);
            enemy.OnGameOver(!win, ko);

            Proceed();
        }
        else 
        {
            OnChampionshipOver( win );
        }

        // Match rewards from the current game mode and the match mission add to the season total
        // in every case. Save then stores the new round and money.
        _EarnedMoney += GameManager.instance.curGameMode.GetRewardValue(eRewardType.OFFENSE, false);
		_EarnedMoney += GameManager.instance.curGameMode.GetRewardValue(eRewardType.DEFENSE, false);
		_EarnedMoney += GameManager.instance.curGameMode.GetRewardValue(eRewardType.BONUS, false);
        _EarnedMoney += GameManager.instance.matchMission.reward;

        Save();
    }

    /// <summary>
    /// Only the champion, at ranking index 0, receives the items and the level promotion.
    /// </summary>
    public bool isWinningItems
    {
        get { return player.rankingIndex == 0; }
    }

    public void WinningReward()
    {
        if (this.isWinningItems)
        {
            // item reward 를 player에게 부여한다.
            if (this.rewardItems != null)
            {
                foreach (int itemID in this.rewardItems)
                {
                    // An item not yet owned becomes purchased. An owned item that can be upgraded
                    // is upgraded, with a popup. Any other owned item only shows the popup, with
                    // its last flag set to true.
                    ShopItemInfo info = ShopData.instance.GetItemInfo(itemID);

                    if (!info.purchased)
                    {
                        SaveData.SetItemPurchased(info.itemID, true);
                    }
                    else if (info.isUpgradable)
                    {
                        info.UpgradeItem();
                        GUIEventHandler.instance.ShowUpgradePopup(
                            new UIPanelGachaShop.ItemIndicator(UIPanelGachaShop.ItemIndicator.ItemType.NORMAL, info.itemID), 1, false);
                    }
                    else
                    {
                        GUIEventHandler.instance.ShowUpgradePopup(
                            new UIPanelGachaShop.ItemIndicator(UIPanelGachaShop.ItemIndicator.ItemType.NORMAL, info.itemID), 1, true);
                    }
                }
            }

            // 챔피언이면 레벨에 도전할 권한을 얻는다.
            if (this.GetMaxLeagueLevel(this.leagueID) > this.leagueLevel)
            {
                // Unlocks the next level only while the current level is below the highest index
                // reported by GetMaxLeagueLevel.
                SaveData.SetLeagueLevel(this.leagueID, this.leagueLevel + 1);
            }
        }

        // The placement prize is paid to every finishing place, not only the champion.
        int prizeMoney = CalcPrizeMoney();
        int totalMoney = SaveData.GetCoin();
        totalMoney += prizeMoney;
        SaveData.SetCoin(totalMoney);

        SaveData.SaveLeagueResult(this.leagueID, this.player.rankingIndex);

        int totalEarned = this._EarnedMoney + prizeMoney;
        SaveData.SetLeagueBestMoney(this.leagueID, totalEarned);

        FlurryHelper.OnLeagueEnd(leagueID, leagueLevel, player.rankingIndex + 1);
		GameManager.instance.achievementManager.OnLeagueOver();
    }

    public void OnAwardingEnd()
    {
        EndLeague();
    }

    public static string GetLeagueNameString(int index)
    {
        if (null == StringTable.instance)
        {
            return string.Empty;
        }

        // Builds a two-digit, one-based id, so index 4 gives WorldSeries_LeagueName_05. An id
        // missing from the enum yields an empty string.
        string strId = string.Format("WorldSeries_LeagueName_{0}", (index + 1).ToString("D2"));

        if (!Enum.IsDefined(typeof(StringTable.StringId), strId))
        {
            return string.Empty;
        }

        StringTable.StringId id = (StringTable.StringId)Enum.Parse(typeof(StringTable.StringId), strId);
        return StringTable.instance.GetItem(id);
    }

    public static string GetLeagueLevelString(int level)
    {
        if (null == StringTable.instance)
        {
            return string.Empty;
        }

        // Same scheme as the name lookup: level 0 maps to WorldSeries_LeagueLevel_01.
        string strId = string.Format("WorldSeries_LeagueLevel_{0}", (level + 1).ToString("D2"));

        if (!Enum.IsDefined(typeof(StringTable.StringId), strId))
        {
            return string.Empty;
        }

        StringTable.StringId id = (StringTable.StringId)Enum.Parse(typeof(StringTable.StringId), strId);
        return StringTable.instance.GetItem(id);
    }

    public int GetMaxLeagueLevel(string leagueId)
    {
        LeagueInfo info = Constants.instance.GetLeagueInfo(leagueId);

        if (info == null)
        {
            return -1;
        }

        // Returns the highest valid level index, or -1 for an unknown league.
        return info._Levels.Length - 1;
    }

    public static int GetLeagueRankingCount(string leagueId, int ranking)
    {
        int[] rankingCountList = SaveData.GetLeagueResult(leagueId);

        if (rankingCountList == null || rankingCountList.Length == 0)
        {
            return 0;
        }

        // Clamping means an out-of-range ranking reads the nearest end of the saved count list
        // instead of throwing.
        int index = Mathf.Clamp(ranking, 0, rankingCountList.Length - 1);

        return rankingCountList[index];
    }
};

//-------------------------------------------------------------
// 리그 경기 정보
//-------------------------------------------------------------
public class LeagueMatch
{ 
    /// <summary>
    /// A value of -1 marks a side that has not been assigned yet.
    /// </summary>
    public int home = -1;
    public int away = -1;

    public LeagueMatch()
    {
    }

    public LeagueMatch(int h, int a)
    {
        home = h;
        away = a;
    }
};

//-------------------------------------------------------------
//리그의 한 차례에 대한 경기 정보
//-------------------------------------------------------------
public class LeaguePeriod
{
    protected LeagueMatch[] _matches;
    
    public LeaguePeriod()
    {}

    /// <summary>
    /// Fills every slot, so callers can set home and away directly.
    /// </summary>
    public LeaguePeriod(int numMatch)
    {
        this._matches = new LeagueMatch[numMatch];

        for ( int i=0; i<numMatch; i++) {
            _matches[i] = new LeagueMatch();
        }
    }

    public LeagueMatch[] matches 
    {
        get { return this._matches; }
    }

    public override string ToString()
    {
        string res = string.Empty;

        if (this.matches != null)
        {
            foreach (LeagueMatch match in this.matches)
            {
                res += match.home.ToString() + " VS " + match.away.ToString() + "\n";
            }
        }

        return res;
    }

    public void Save(string key, int period)
    {
        if (matches == null || matches.Length == 0) {
            return;
        }

        // Stores the matches as one flat array of home and away pairs: (0,3),(1,2) becomes
        // [0,3,1,2].
        int[] data = new int[this._matches.Length*2];
        int i = 0;
        foreach (LeagueMatch match in this.matches)
        {
            data[i++] = match.home;
            data[i++] = match.away;
        }

        PlayerPrefsX.SetIntArray(key+"Period"+period, data);
    }

    public void Load(string key, int period)
    {
        int[] data = PlayerPrefsX.GetIntArray(key+"Period"+period);
        // When nothing is stored, the existing matches are left as they are, which is null for a
        // new period.
        if (data.Length == 0) {
            return ;
        }

        // Integer division drops an odd trailing value.
        int length = data.Length/2;
        _matches = new LeagueMatch[length];

        int i=0;
        for (int m=0; m<length; m++)
        {
            // C# evaluates arguments left to right, so each pair reads home first and then away.
            _matches[m] = new LeagueMatch(data[i++], data[i++]);
        }
    }
}

public class LeagueScheduler
{
	/// <summary>
	/// Holds the distinct pairing periods of one full round-robin; _periods holds them repeated and
	/// shuffled for each turn.
	/// </summary>
	protected ArrayList _parings = new ArrayList();
	protected ArrayList _periods = new ArrayList();

    public LeagueScheduler()
    { }

    public ArrayList periods
    {
        get { return this._periods; }
    }

    public void Save(string key)
    {
        int i=0;
        if (periods.Count == 0) return;
        
        // The period count is stored so Load knows how many periods to read back.
        PlayerPrefsX.SetInt(key+"NumPeriod", periods.Count);
        foreach (LeaguePeriod info in periods)
        {
            info.Save(key, i++);
        }

    }

    public void Load(string key)
    {
        int numPeriod = PlayerPrefsX.GetInt(key+"NumPeriod");
        // Only the periods are restored; _parings stays empty after a load.
        _periods.Clear(); _parings.Clear();

        for (int i=0; i<numPeriod; i++) 
        {
            LeaguePeriod info = new LeaguePeriod();
            info.Load(key, i);
            _periods.Add(info);
        }
    }

    public void NewLeague(int numEntry, int numTurn)
    {
        // At least one turn is always scheduled.
        numTurn = Mathf.Max(1, numTurn);
        int numMatch = numEntry/2;
        int numParing = numEntry-1;
		_parings.Clear();
		_periods.Clear();
        
        // Needs at least one entry, because numbers[0] is read below.
        ArrayList numbers = new ArrayList(numEntry);
        for (int i = 0; i < numEntry; i++)
        {
            numbers.Add(i);
        }

		int first = (int)numbers[0];
		numbers.RemoveAt (0);

		// Uses the circle method. Entry 0 stays fixed while the others rotate one step each pass.
		// With 4 entries, the passes give (0,3)(1,2), then (0,1)(2,3), then (0,2)(3,1), so every
		// pair meets once.
		for (int i=0; i<numParing; i++)
        {
			ArrayList combi = new ArrayList(numEntry);
			combi.Add(first);
			foreach(int num in numbers) 
            {
				combi.Add(num);
			}

			// 첫번째 선수가 나머지 선수들과 놀 수 있도록 순환. 
			numbers.Add( numbers[0] );
			numbers.RemoveAt( 0 );

			LeaguePeriod parings = new LeaguePeriod(numMatch);
			// Pairs the outer slots inward. With an odd count, the middle slot sits out that
			// period, while entry 0 is always in match 0.
			for (int j=0; j<numMatch; j++) {
				parings.matches[j].home = (int)combi[j]; 
				parings.matches[j].away = (int)combi[numEntry - j - 1]; 
			}
			
			_parings.Add(parings);
		}


		// Each turn adds every pairing once, in random order. Because the same LeaguePeriod
		// objects are reused, a later turn repeats earlier periods.
		for (int i=0; i<numTurn; i++) {
			ArrayList random = new ArrayList(_parings);
			
			for (;;) {
				if (random.Count == 0) break;
				
				// Draws a random remaining pairing and removes it, so each pairing appears exactly
				// once per turn.
				int rnd = CommonAction.RandomValue(0, random.Count - 1);
				_periods.Add (random[rnd]);
				random.RemoveAt(rnd);
			}
		}
    }

	/// <summary>
	/// Lists every period with its matches, numbered in schedule order.
	/// </summary>
	public override string ToString () 
	{
		string res = string.Empty;
		
		int row = 0;
		foreach (LeaguePeriod info in _periods) {
			res = res + "Period " + row + "\n";
			res += info.ToString();
			row++;
		}
		
		return res;
	}
}
