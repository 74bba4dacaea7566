/*
 * Serializable league configuration. It holds a name, a display name resolved through StringTable,
 * and an array of per-level data carrying fight money, cure fee, prizes, an entry pool and fighter
 * stat values. Levels are read by index through GetLevelData.
 */
using UnityEngine;

using LitJson;

[System.Serializable]
public class LeagueLevelHandler {
	// Getters
	public float HP {
		get { return _HP; }
	}
	
	public float attackPower {
		get { return _AttackPower; }
	}
	
	// Members
	public float _HP;
	public float _AttackPower;
}

[System.Serializable]
public class LeagueLevelData {
	public LeagueEntryPool pool {
		get { return _EntryPool; }
	}

	public LeagueLevelHandler handlers {
		get { return _Handlers; }
	}
	
	// Getters
	public int fightMoney {
		get { return _FightMoney; }
	}
	
	public int cureFee {
		get { return (int)_CureFee; }
	}
	
	public int prizeMoney {
		get { return _PrizeMoney; }
	}

	public int[] prizeItems {
		get { return _PrizeItems; }
	}
	     
	// Members
	public int _FightMoney;
	public Maldives.Security.ev_int _CureFee;
	public int _PrizeMoney;
	public int[] _PrizeItems;
	
	// Entry pool
	public LeagueEntryPool _EntryPool;

	// parameter
	public LeagueLevelHandler _Handlers;
}

[System.Serializable]
public class LeagueInfo {
	public string name {
		get { return _Name; }
	}

	public string id {
		// The ID is the league name itself.
		get { return _Name; }
	}

	public string EventLeagueID {
		get { return _EventLeagueID; }
	}

	public string displayName {
		// Resolved on first access and cached; while the lookup returns null, it is retried on
		// each access.
		get {
			if (_DisplayName == null) {
				_DisplayName = StringTable.instance.GetItem( _DisplayNameID );
			}
			return _DisplayName;
		}
	}
	
	public string boxerForUnlock {
		get { return _BoxerForUnlock; }
	}
	
	public int numTurn {
		get { return _NumTurn; }
	}
	
	public int numEntries {
		get { return _NumEntries; }
	}

	public void UpdateStringID() {
		// Once the helper text parses into the string ID, the helper is cleared.
		if (StringTable.Parse( ref _DisplayNameID, _DisplayNameHelper )) {
			_DisplayNameHelper = string.Empty;
		}
	}

	public LeagueLevelData GetLevelData( int level ) {
		// Returns null when no levels are set or the level is past the end; the level must not be
		// negative.
		if (null == _Levels || level >= _Levels.Length) {
			return null;
		}
		return _Levels[ level ];
	}
	public string _Name;
	public string _DisplayNameHelper;
	public StringTable.StringId _DisplayNameID;
	public string _EventLeagueID;
	protected string _DisplayName;
	public string _BoxerForUnlock;
	public int _NumTurn = 1;
	public int _NumEntries = 8;
	public LeagueLevelData[] _Levels;

	
}
