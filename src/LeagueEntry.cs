/*
 * Holds one league competitor's record: KO, TKO and loss counts, prize money and ranking position.
 * The record is stored in PlayerPrefsX under an indexed key path. Save and Load use the world
 * series path and look up country and ranking points by name. The event league pair also stores
 * the AI name and NPC ID, and it restores the name from the current league's NPC data. Points are
 * never stored; they are recomputed from the counts after loading and after each game.
 */
using UnityEngine;

using LitJson;

public class LeagueEntry {
	public string name {
		get { return _Name; }
		set { _Name = value; }
	}

	public string NpcID {
		get { return _NpcID; }
		set { _NpcID = value; }
	}

	public string country {
		get { return _Country; }
		set { _Country = value; }
	}

	public int prizemoney {
		get { return _PrizeMoney; }
		set { _PrizeMoney = value; }
	}

	public int ko {
		get { return _KO; }
		set { _KO = value; }
	}

	public int tko {
		get { return _TKO; }
		set { _TKO = value; }
	}

	public int lose {
		get { return _Lose; }
		set { _Lose = value; }
	}

	public int points {
		get { return _Points; }
		set { _Points = value; }
	}

	public int rankingPoints {
		get { return _RankingPoints; }
		set { _RankingPoints = value; }
	}

	public int rankingIndex {
		get { return _RankingIndex; }
		set { _RankingIndex = value; }
	}

	/// <summary>
	/// Read-only; it changes only through UpdateRanking and the load methods.
	/// </summary>
	public RankingStatus rankingStatus {
		get { return _RankingStatus; }
	}

	public bool isPlayer {
		get { return _IsPlayer; }
		set { _IsPlayer = value; }
	}

	public string EventLeagueAI
	{
		get { return _EventLeagueAI; }
		set { _EventLeagueAI = value; }
	}

	/// <summary>
	/// Points and ranking index start at 0 and the status at STAY.
	/// </summary>
	public LeagueEntry( string name ) {
		_Name = name;
		_PrizeMoney = 0;
		_TKO = 0;
		_Lose = 0;
		_KO = 0;
		_RankingStatus = RankingStatus.STAY;
	}

	/**
	 * Data functions
	 */
	protected static string keyEntry = "WorldSeries/Entry";
	/// <summary>
	/// Each entry's fields live under a root plus the index plus "/", e.g. index 3 gives
	/// "WorldSeries/Entry3/Money".
	/// </summary>
	protected static string EventLeaguekeyEntry = "EventLeague/Entry";
	protected static string keyEntryName = "Name";
	protected static string keyEntryMoney = "Money";
	protected static string keyEntryLose = "Lose";
	protected static string keyEntryKO = "KO";
	protected static string keyEntryTKO = "TKO";
	protected static string keyEntryRanking = "Ranking";
	protected static string keyEntryRankingStatus = "RankingStatus";
	protected static string keyEntryRankingPoints = "RankingPoints";
	protected static string keyEntryAIName = "AIName";
	protected static string keyEntryNPCID = "ID";


	/// <summary>
	/// Writes name, money, ranking index, status and the three counts; points, ranking points,
	/// country and the player flag are not written.
	/// </summary>
	public void Save( int index ) {
		string entryKey = keyEntry + index.ToString() + "/";

		PlayerPrefsX.SetString( entryKey + keyEntryName, name );
		PlayerPrefsX.SetInt( entryKey + keyEntryMoney, prizemoney );
		PlayerPrefsX.SetInt( entryKey + keyEntryRanking, rankingIndex );
		PlayerPrefsX.SetInt( entryKey + keyEntryRankingStatus, (int)rankingStatus );
		PlayerPrefsX.SetInt( entryKey + keyEntryKO, ko );
		PlayerPrefsX.SetInt( entryKey + keyEntryTKO, tko );
		PlayerPrefsX.SetInt( entryKey + keyEntryLose, lose );
	}

	public void EventLeagueSave( int index ) {
		string entryKey = EventLeaguekeyEntry + index.ToString() + "/";
		
		PlayerPrefsX.SetString( entryKey + keyEntryName, name );
		PlayerPrefsX.SetInt( entryKey + keyEntryMoney, prizemoney );
		PlayerPrefsX.SetInt( entryKey + keyEntryRanking, rankingIndex );
		PlayerPrefsX.SetInt( entryKey + keyEntryRankingStatus, (int)rankingStatus );
		PlayerPrefsX.SetInt( entryKey + keyEntryKO, ko );
		PlayerPrefsX.SetInt( entryKey + keyEntryTKO, tko );
		PlayerPrefsX.SetInt( entryKey + keyEntryLose, lose );
		// Unlike Save, this also stores the AI name and NPC ID that EventLeagueLoad needs.
		PlayerPrefsX.SetString( entryKey + keyEntryAIName, EventLeagueAI );
		PlayerPrefsX.SetString( entryKey + keyEntryNPCID, NpcID );
	}

	/// <summary>
	/// The stored name is not read back; the name comes from league data instead.
	/// </summary>
	public void EventLeagueLoad( int index ) {
		string entryKey = EventLeaguekeyEntry + index.ToString() + "/";

		// Name and NPC ID come from the NPC whose ID matches the stored one at the current league
		// level; if none matches, both keep their earlier values.
		foreach( EventLeagueNpcData npcData in GameManager.eventLeagueManager.CurrentLeague.LeagueDifficultData[ GameManager.eventLeagueManager.leagueLevel ].NpcDatas ) {
			if( npcData.NpcID == PlayerPrefsX.GetString( entryKey + keyEntryNPCID ) ) {
				_Name = npcData.NpcDispName;
				_NpcID = npcData.NpcID;
				break;
			}
		}

		_PrizeMoney = PlayerPrefsX.GetInt( entryKey + keyEntryMoney );
		_RankingIndex = PlayerPrefsX.GetInt( entryKey + keyEntryRanking );
		// A missing status key falls back to STAY.
		_RankingStatus = (RankingStatus)PlayerPrefsX.GetInt( entryKey + keyEntryRankingStatus, (int)RankingStatus.STAY );
		_KO = PlayerPrefsX.GetInt( entryKey + keyEntryKO );
		_TKO = PlayerPrefsX.GetInt( entryKey + keyEntryTKO );
		_Lose = PlayerPrefsX.GetInt( entryKey + keyEntryLose );
		_EventLeagueAI = PlayerPrefsX.GetString( entryKey + keyEntryAIName, string.Empty );
		// Points are rebuilt here because neither save method writes them.
		_Points = GameEventHandler.CalcRankingPoints( _KO, _TKO, _Lose );
	
		// Ranking points and country come from the association's attribute for the AI name;
		// without an association or a matching attribute they keep their earlier values.
		if( GameManager.theAssociation != null && _EventLeagueAI != null) {
			EnemyAttribute enemyAtt = GameManager.theAssociation.GetAttribute( _EventLeagueAI );
			if( enemyAtt != null ) {
				_RankingPoints = enemyAtt.rankingPoint;
				_Country = enemyAtt.country;
			}
		}
	}


	public void Load( int index ) {
		string entryKey = keyEntry + index.ToString() + "/";

		_Name = PlayerPrefsX.GetString( entryKey + keyEntryName );
		_PrizeMoney = PlayerPrefsX.GetInt( entryKey + keyEntryMoney );
		_RankingIndex = PlayerPrefsX.GetInt( entryKey + keyEntryRanking );
		_RankingStatus = (RankingStatus)PlayerPrefsX.GetInt( entryKey + keyEntryRankingStatus, (int)RankingStatus.STAY );
		_KO = PlayerPrefsX.GetInt( entryKey + keyEntryKO );
		_TKO = PlayerPrefsX.GetInt( entryKey + keyEntryTKO );
		_Lose = PlayerPrefsX.GetInt( entryKey + keyEntryLose );
		_Points = GameEventHandler.CalcRankingPoints( _KO, _TKO, _Lose );

		if (GameManager.theAssociation != null) {
			// Here the stored name itself is the association lookup key.
			EnemyAttribute enemyAtt = GameManager.theAssociation.GetAttribute( name );
			if (enemyAtt != null) {
				_RankingPoints = enemyAtt.rankingPoint;
				_Country = enemyAtt.country;
			}
		}
	}

	/// <summary>
	/// Recomputes points after counts have been set directly through the properties.
	/// </summary>
	public void UpdatePoints() {
		points = GameEventHandler.CalcRankingPoints( ko, tko, lose );
	}

	/// <summary>
	/// A smaller new index counts as moving up: 5 to 3 gives UP, 3 to 5 gives DOWN, and an equal
	/// index gives STAY.
	/// </summary>
	public void UpdateRanking( int r ) {
		if (_RankingIndex > r) {
			_RankingStatus = RankingStatus.UP;
		} else if (_RankingIndex < r) {
			_RankingStatus = RankingStatus.DOWN;
		} else {
			_RankingStatus = RankingStatus.STAY;
		}
		_RankingIndex = r;
	}
	
	/// <summary>
	/// A win adds to ko or tko depending on isKO; a loss adds to lose whatever isKO is; points are
	/// then recomputed.
	/// </summary>
	public void OnGameOver( bool isWin, bool isKO ) {
		if (isWin) {
			if (isKO) {
				ko++;
			} else {
				tko++;
			}
		} else {
			lose++;
		}

		points = GameEventHandler.CalcRankingPoints( ko, tko, lose );
	}


	//
	// Members
	//
	protected string _Name;
	protected bool _IsPlayer;

	// score
	protected int _PrizeMoney;
	protected int _KO;
	protected int _TKO;
	protected int _Lose;

	// playing ranking
	protected int _RankingIndex;
	protected RankingStatus _RankingStatus = RankingStatus.STAY;

	/// <summary>
	/// Derived from ko, tko and lose, and kept in step by UpdatePoints, OnGameOver and both load
	/// methods.
	/// </summary>
	protected int _Points;

	// association
	protected int _RankingPoints;
	protected string _Country;

	protected string _EventLeagueAI;

	protected string _NpcID;
}
