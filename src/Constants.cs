/*
 * Holds scene-wide tuning values, prefab references and lookup tables, and exposes them through
 * the static instance set in Awake. Awake turns the inspector arrays for attack stats, mode
 * effects, state effects and missions into hashtables keyed by type, mode, state or name. It then
 * runs Start on every attack stat and instantiates the attack attribute prefab into a static
 * table, which the static hit-effect helpers query. Level queries walk _levels in order as
 * experience thresholds. Build and server settings are read from Setting on access, and most are
 * cached in static fields, so Setting.instance must exist before they are touched.
 */
using System;
using UnityEngine;

using Maldives.Security;

/// <summary>
/// 상수 사용을 피하고 외부 데이터에 접근하는 컨테이너 클래스
/// Constants는 Singleton으로 구현
/// 인스턴스는 Scene 에 하나만 존재해야 한다.
/// </summary>
public class Constants : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; it stays null until then, which the static GetLeagueInfo checks, and the
	/// last Constants to wake replaces any earlier one.
	/// </summary>
	public static Constants instance;

	public GameObject _guiCamera;
	public Vector3 _boundRingCenter = new Vector3(0f, 0.1f, 0f);
	public Vector3 _boundRingExtends = new Vector3(0.72f, 1f, 0.72f);
	public CustomFaceCamera _faceCamera;
	public GameObject _effectCamera;
	public bool _showBoundRing;
	public float _accelWeevingThreshold = 0.15f;
	public float _accelResetThreshold = 0.08f;
	public float _weevingMoveSpeed = 0.1f;
	
	public int _statusPointMax = 100;
	public int _statusTotalPointMax = 500;
	public int _trainLimit = 100;
	public int _trainLimitTotal = 150;
	
	public RegenParameter _regenParams;
	
	public int _RoundCount = 3;
	public int _FightMoneyTemp = 1000;
	public int _FightMoneyOnline = 1000;
	public int _RegistrationFee = 500;
	public int _cleanKoHandler = 100;
	
	public int _ReviewReward = 1000;
	
	public float _ComboHitCheckTime = 2.0f;
	
	public GameStateTimeTable _GameStateTimeTable;
	public DownSystem _DownSystem;
	
	public TrainingInfo _TrainingSandbag;
	public TrainingInfo _TrainingMaizebag;
	
	public LeagueInfo[] _Leagues;
	public float _HitStopTime = 0.075f;
	public float _ExpressionTime = 0.5f;
	public float _RageActivePercent = 50.0f;
	/// <summary>
	/// Filled from _Missions by name in InitSearchMissions; GetMissionInfo reads it.
	/// </summary>
	protected System.Collections.Hashtable _missionTable = new System.Collections.Hashtable();
	public MatchMissionInfo[] _Missions;
	
	public AchievementData[] _Achievements;
	
	public LevelInfo[] _levels;
	public AttackStats[] _attackTable;
	/// <summary>
	/// Maps each boxed AttackStats._Type to its stats; a later entry with the same type overwrites
	/// an earlier one.
	/// </summary>
	protected System.Collections.Hashtable _SearchAttackStats = new System.Collections.Hashtable();
	
	public GameObject _AttackAttributePrefab;
	/// <summary>
	/// Static, so it outlives this component and is shared by the static helpers below; it stays
	/// null unless _AttackAttributePrefab is set and its instance carries an AttackAttributeTable.
	/// </summary>
	protected static AttackAttributeTable _Attacks;
	
	public GameObject _Skills;
	
	public MegaPunchData[] _megaPunches;
	
	public MegaPunchStartEffect _MegaPunchStartEffects;
	public AttackTypeStat _HealthDamage;
	
	public float _RevengePoint = 0.5f;
	public float _RevengePower = 1.5f;
	
	public int _MissionChanceSuccess = 10;
	public int _MissionChanceFail = 30;
	
	public CommonStats _PlayerStats;
	public RecoveryProbabilityCurve[] _recoveryProbabilities;
	public EnemyAttribute[] _enemyAttributeTable;
	
	public AttackAIStats[] _simulateAI;
	public bool _enableAI = true;
	public bool _enableCustomControll = true;
	
	public InGameEffectPrefabs _EffectInGame;
	public ModeEffectPrefabs[] _EffectByMode;
	/// <summary>
	/// Keyed by the boxed GameMode of each ModeEffectPrefabs entry.
	/// </summary>
	protected System.Collections.Hashtable _SearchEffectByMode = new System.Collections.Hashtable();
	public EffectByState[] _EffectByState;
	/// <summary>
	/// Keyed by the boxed GameStateID of each EffectByState entry.
	/// </summary>
	protected System.Collections.Hashtable _SearchEffectByState = new System.Collections.Hashtable();
	public EventPrefabUpgrade _EffectTrain;
	public EventPrefabUpgrade _TextEffectTrain;
	public bool _FlashEnable = false;
	public int _FlashCount = 1;
	public float _FlashGap = 0.5f;
	public Rect _FlashArea = new Rect(-150, -100, 300, 200);
	public float _FlashDepth = 100.0f;
	public GameObject[] _Flashes;

	public GameObject _EffectComboHit;
	
	public GameObject _EffectComboHitExtra;
	
	public GameObject _AdOnAppStart;
	
	public EventTimeScale _EventTimeScale;
	
	public ExhaustStep[] _ExhaustAnimation;
	public ExhaustStep[] _ExhaustExpression;
	
	public ShopItemIconPrefab _ShopItemIcon;
	
	public int _CureValue = 20;
	public int _CureWarning = 70;

	public Transform _ShopTM;
	public Transform _InGameTM;
	
	public GameObject _goldIcon;
	public GameObject _starIcon;
	
	public GameObject guiCamera
	{
		get { return _guiCamera; }
	}
	
	public CustomFaceCamera faceCamera
	{
		get { return _faceCamera; }
	}
	
	public Vector3 boundRingCenter
	{
		get { return _boundRingCenter; }
	}
	
	public Vector3 boundRingExtends
	{
		get { return _boundRingExtends; }
	}
	
	public float comboHitCheckTime
	{
		get { return _ComboHitCheckTime; }
	}
	
	public float accelWeevingThreshold
	{
		get { return _accelWeevingThreshold; }
	}
	
	public float accelResetThreshold
	{
		get { return _accelResetThreshold; }
	}
	
	public GameStateTimeTable gameStateTimeTable
	{
		get { return _GameStateTimeTable; }
	}
	
	public int enemyCount
	{
		// Requires _enemyAttributeTable to be assigned.
		get { return _enemyAttributeTable.Length; }
	}
	
	public AttackAIStats[] simulateAI
	{
		get { return _simulateAI; }
	}
	
	public InGameEffectPrefabs effectsInGame
	{
		get { return _EffectInGame; }
	}
	
	public EventPrefabUpgrade effectsTraining
	{
		get { return _EffectTrain; }
	}
	
	public EventPrefabUpgrade textEffectsTraining
	{
		get { return _TextEffectTrain; }
	}
	
	public GameObject comboHitEffect
	{
		get { return _EffectComboHit; }
	}
	
	public GameObject extraComboHitEffect
	{
		get { return _EffectComboHitExtra; }
	}
	
	public int roundCount
	{
		get { return _RoundCount; }
	}
	
	public float revengePoint
	{
		get { return _RevengePoint; }
	}
	
	public float revengePower
	{
		get { return _RevengePower; }
	}
	
	public LeagueInfo[] leagues
	{
		get { return _Leagues; }
	}
	
	public ShopItemIconPrefab shopItemIcon
	{
		get { return _ShopItemIcon; }
	}
	
	public int registrationFee
	{
		get { return _RegistrationFee; }
	}
	
	public float hitStopTime
	{
		get { return _HitStopTime; }
	}
	
	public float expressionTime
	{
		get { return _ExpressionTime; }
	}
	
	public MatchMissionInfo[] missions
	{
		get { return _Missions; }
	}
	
	public AchievementData[] achievements
	{
		get { return _Achievements; }
	}

	public static AttackAttributeTable attacks
	{
		get { return _Attacks; }
	}
	
	public Transform ShopTM
	{
		get { return _ShopTM; }
	}
	
	public Transform InGameTM
	{
		get { return _InGameTM; }
	}
	
	public GameObject GoldIcon
	{
		get { return _goldIcon; }
	}
	
	public GameObject StarIcon
	{
		get { return _starIcon; }
	}
	
	public ev_int CleanKOReward
	{
		// Exposes _cleanKoHandler through an explicit conversion to ev_int rather than as a plain
		// int.
		get { return (ev_int)_cleanKoHandler; }
	}
	
	public int cureValue
	{
		get { return _CureValue; }
	}
	
	public int cureWarning
	{
		get { return _CureWarning; }
	}
	
	public ExhaustStep[] exhaustAnimation
	{
		get { return _ExhaustAnimation; }
	}
	
	public ExhaustStep[] exhaustExpression
	{
		get { return _ExhaustExpression; }
	}
	
	private void Awake()
	{
		instance = this;
		
		InitSearchAttackStats();
		InitSearchEffectByMode();
		InitSearchEffectByState();
		InitSearchMissions();
		
		// Runs after the search tables are filled, so every AttackStats is already indexed when
		// its Start runs.
		InitAttackTable();
		
		
		// Skipped when no prefab is assigned, which leaves the static _Attacks as it was, possibly
		// set by an earlier instance.
		if( null != _AttackAttributePrefab )
		{
			GameObject attrObject = CommonAction.CreateGameObject(_AttackAttributePrefab);
			if( null != attrObject )
			{
				_Attacks = attrObject.GetComponent<AttackAttributeTable>();
			}
		}
	}
	
	private void InitAttackTable()
	{
		foreach(AttackStats stats in _attackTable)
		{
			stats.Start();
		}
	}
	
	private void InitSearchAttackStats()
	{
		foreach(AttackStats stats in _attackTable)
		{
			// The cast boxes the enum key, and GetAttackStats boxes the same enum type; boxed
			// enums compare by value, so the Hashtable finds the entry.
			_SearchAttackStats[(System.Object)(stats._Type)] = stats;
		}
	}
	
	private void InitSearchEffectByMode()
	{
		foreach(ModeEffectPrefabs prefab in _EffectByMode)
		{
			_SearchEffectByMode[(System.Object)(prefab.mode)] = prefab;
		}
	}
	
	private void InitSearchEffectByState()
	{
		foreach(EffectByState stateEffect in _EffectByState)
		{
			_SearchEffectByState[(System.Object)(stateEffect.state)] = stateEffect;
		}
	}
	
	private void InitSearchMissions()
	{
		foreach(MatchMissionInfo info in _Missions)
		{
			// Missions are keyed by _name; a repeated name keeps the last entry.
			_missionTable[info._name] = info;
		}
	}
	
	public ModeEffectPrefabs GetEffectByMode(GameMode mode)
	{
		// A mode with no configured entry yields null rather than throwing.
		if( _SearchEffectByMode.ContainsKey(mode) )
		{
			return (ModeEffectPrefabs)_SearchEffectByMode[mode];
		}
		
		return null;
	}
	
	public EffectByState GetEffectByState(GameManager.GameStateID state)
	{
		if( _SearchEffectByState.ContainsKey(state) )
		{
			return (EffectByState)_SearchEffectByState[state];
		}
		
		return null;
	}
	
	public float GetHealthDamage(Athlete.ActionType type)
	{
		// There is no null check, so _HealthDamage must be assigned in the inspector.
		return _HealthDamage.GetValue(type);
	}
	
	public AttackStats GetAttackStats(Athlete.ActionID type)
	{
		if( _SearchAttackStats.ContainsKey(type) )
		{
			return (AttackStats)_SearchAttackStats[type];
		}
		
		return null;
	}
	
	public MatchMissionInfo GetMissionInfo(string name)
	{
		if( _missionTable.ContainsKey(name) )
		{
			return (MatchMissionInfo)_missionTable[name];
		}
		
		return null;
	}
	
	public LeagueInfo GetLeagueInfo(string id)
	{
		// Linear scan: the first league whose id matches wins, and null is returned if none does.
		foreach(LeagueInfo info in _Leagues)
		{
			if( info.id == id )
			{
				return info;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Same scan as GetLeagueInfo, but matched against EventLeagueID.
	/// </summary>
	public LeagueInfo GetEventLeagueInfo(string id)
	{
		foreach(LeagueInfo info in _Leagues)
		{
			if( info.EventLeagueID == id )
			{
				return info;
			}
		}
		
		return null;
	}
	
	public string GetEnemyNameByRandom()
	{
		// The bounds 0 and Length - 1 are handed to CommonAction.RandomValue; an empty table
		// leaves no valid index.
		int index = CommonAction.RandomValue(0, _enemyAttributeTable.Length - 1);
		return _enemyAttributeTable[index].name;
	}
	
	public int maxLevel
	{
		// With N thresholds the top level is N + 1, because GetLevel starts at 1 and climbs once
		// per threshold passed; no thresholds means level 1. Example: three entries give 4.
		get { return (null == _levels || 0 == _levels.Length) ? 1 : _levels.Length + 1; }
	}
	
	public int maxLevelStatusPoint
	{
		// Equals _levels.Length, or 0 when no thresholds are set.
		get { return maxLevel - 1; }
	}
	
	/// <summary>
	/// Counts the thresholds reached. Starting at 1, each entry whose _exp is at or below exp adds
	/// a level, and the first larger one stops the count. Example with thresholds 100, 300 and 600:
	/// exp 250 passes 100, stops at 300 and returns 2; exp 700 passes all three and returns 4.
	/// </summary>
	public int GetLevel(int exp)
	{
		int level = 1;
		foreach(LevelInfo info in _levels)
		{
			if( exp < info._exp )
			{
				return level;
			}
			++level;
		}
		
		return level;
	}
	
	public int GetLevelUpCost(int level)
	{
		// An empty table yields int.MaxValue instead of indexing.
		if( 0 == _levels.Length )
		{
			return int.MaxValue;
		}
		
		// Level L reads entry L - 1, and levels past the table are clamped to the last entry.
		// Example with three entries: level 1 reads index 0, and level 9 reads index 2.
		int levelIndex = Mathf.Min(level - 1, _levels.Length - 1);
		return _levels[levelIndex]._cash;
	}
	
	public void GetExpRange(int curLv, out int from, out int to)
	{
		// Level 1 starts at 0; each higher level starts at the previous level's threshold. Example
		// with thresholds 100, 300 and 600: level 2 spans 100 to 300.
		from = (1 < curLv) ? GetMaxExp(curLv - 1) : 0;
		to = GetMaxExp(curLv);
	}
	
	public int GetFromExp(int exp)
	{
		// Returns the last threshold strictly below exp, or 0 when exp does not exceed the first.
		// Example with 100, 300 and 600: exp 250 gives 100, and exp 50 gives 0.
		int from = 0;
		foreach(LevelInfo info in _levels)
		{
			if( exp <= info._exp )
			{
				break;
			}
			from = info._exp;
		}
		
		return from;
	}
	
	public int GetToExp(int exp)
	{
		// Returns the first threshold at or above exp, or int.MaxValue once exp is beyond every
		// threshold. Example with 100, 300 and 600: exp 250 gives 300, and exp 700 gives
		// int.MaxValue.
		int to = int.MaxValue;
		foreach(LevelInfo info in _levels)
		{
			if( exp <= info._exp )
			{
				to = info._exp;
				break;
			}
		}
		
		return to;
	}
	
	public int GetMaxExp(int level)
	{
		if( 0 == _levels.Length )
		{
			return int.MaxValue;
		}
		
		// Same clamping as GetLevelUpCost, but reading _exp instead of _cash.
		int levelIndex = Mathf.Min(level - 1, _levels.Length - 1);
		return _levels[levelIndex]._exp;
	}
	
	public static LeagueInfo GetLeagueInfo(int index)
	{
		// Returns null when there is no singleton yet, no league array, or an index past the end.
		if( null == instance || null == instance.leagues || index >= instance.leagues.Length )
		{
			return null;
		}
		
		return instance.leagues[index];
	}
	
	/// <summary>
	/// Each static hit helper from here on returns nothing when the attribute table was never
	/// created.
	/// </summary>
	public static AttackAttribute GetAttackAttribute(Athlete.NewActionID id)
	{
		if( null == attacks )
		{
			return null;
		}
		
		return attacks.GetAttribute(id);
	}
	
	public static GameObject GetHitEffect(int level)
	{
		if( null == attacks )
		{
			return null;
		}
		
		return attacks.GetHitEffect(level);
	}
	
	public static GameObject[] GetHitEffects(NewAttackResult result)
	{
		// Unlike the other helpers, this one yields an empty array instead of null.
		if( null == attacks )
		{
			return new GameObject[0];
		}
		
		return attacks.GetHitEffects(result.attack.id, result.hitter.curAttackLevel, result);
	}
	
	public static GameObject GetHitEffect(NewAttackResult result, int level)
	{
		if( null == attacks )
		{
			return null;
		}
		
		return attacks.GetHitEffect(result, level);
	}
	
	public static GameObject GetHitEffectExtra(NewAttackResult result)
	{
		if( null == attacks )
		{
			return null;
		}
		
		return attacks.GetExtraEffect(result.attack.id, result);
	}
	
	public static GameObject GetHitEffectExtraCounter(NewAttackResult result, int level)
	{
		if( null == attacks )
		{
			return null;
		}
		
		return attacks.GetExtraEffectCounter(result.attack.id, level);
	}
	
	public MegaPunchData GetMegaPunchData(int id)
	{
		// Bounds are checked on both ends, and an unset array or an out-of-range id returns null.
		if( _megaPunches != null && id >= 0 && id < _megaPunches.Length )
		{
			return _megaPunches[id];
		}
		
		return null;
	}
	
	/// <summary>
	/// Callable from the component's context menu in the editor; it asks every league to refresh
	/// its string ids.
	/// </summary>
	[ContextMenu("Update Strings...")]
	public void UpdateStringID()
	{
		foreach(LeagueInfo info in _Leagues)
		{
			info.UpdateStringID();
		}
	}
	
	/// <summary>
	/// Nullable cache: null means not yet read, so the setting is fetched once and then reused for
	/// the rest of the run.
	/// </summary>
	protected static int? _gameID;
	public static int gameID
	{
		get
		{
			if( _gameID == null )
			  	_gameID = Setting.instance.GetIntValue("/setting/ralratia/game_id");
					
			return (int)_gameID;
		}
	}
	public static readonly int ID_MIN = 4;
	public static readonly int ID_MAX = 16;
	
	public static string productName
	{
		get
		{
			// Not cached, so every access queries Setting again.
			return Setting.instance.GetStringValue("/setting/build/product_name");
		}
	}
	
	protected static int? _newsID;
	public static int newsID
	{
		get
		{
			if( _newsID == null )
			  	_newsID = Setting.instance.GetIntValue("/setting/ralratia/news_id");
					
			return (int)_newsID;
		}
	}
	
	protected static int? _appType;
	
	protected static int? _salesCode;
	public static int salesCode
	{
		get
		{
			if( _salesCode == null )
			  	_salesCode = Setting.instance.GetIntValue("/setting/ralratia/sales_code");
					
			return (int)_salesCode;
		}
	}
	
	protected static int? _companyCode;
	public static int companyCode
	{
		get
		{
			if( _companyCode == null )
			  	_companyCode = Setting.instance.GetIntValue("/setting/ralratia/company_code");
					
			return (int)_companyCode;
		}
	}
	
	protected static string _crashReport;
	public static string crashReport
	{
		get
		{
			// String caches are refetched while the value is null or empty, so an empty setting is
			// queried on every access.
			if(string.IsNullOrEmpty(_crashReport))
				_crashReport = Setting.instance.GetStringValue("/setting/ralratia/crash_report");
			return _crashReport;
		}
	}
	
	protected static string _appID;
	public static string appID
	{
		get
		{
			if( String.IsNullOrEmpty(_appID) )
				_appID = Setting.instance.GetStringValue(
					"/setting/build/app_id");
			return _appID;
		}
	}
	
	protected static string _bundleID;
	public static string bundleID
	{
		get
		{
			if( String.IsNullOrEmpty(_bundleID) )
				_bundleID = Setting.instance.GetStringValue(
					"/setting/build/bundle_identifier");
			return _bundleID;
		}
	}

	protected static string _versionName;
	public static string VersionName
	{
		get
		{
			if( string.IsNullOrEmpty(_versionName) )
				_versionName = Setting.instance.GetStringValue("/setting/version_name");
			return _versionName;	
		}
	}


	protected static string _strVersion;
	public static string bundleVersion
	{
		get
		{
			if( String.IsNullOrEmpty(_strVersion) )
				_strVersion = Setting.instance.GetStringValue(
					"/setting/build/version");
			return _strVersion;
		}
	}
	
	protected static int? _versionCode;
	public static int versionCode
	{
		get
		{
			if( _versionCode == null )
				_versionCode = Setting.instance.GetIntValue("/setting/build/version_code");;
			return (int)_versionCode;
		}
	}
	
	protected static string _strBuildVersion;
	public static string buildVersion
	{
		get
		{
			
			if( String.IsNullOrEmpty(_strBuildVersion) )
				_strBuildVersion = Setting.instance.GetStringValue(
					"/setting/build/build_version");
			return _strBuildVersion;
		}
	}

	protected static string _rankingSrvUrl;
	public static string rankingServerURL
	{
		get 
		{
			if( String.IsNullOrEmpty(_rankingSrvUrl) )
				_rankingSrvUrl = Setting.instance.GetStringValue(
					"/setting/game/ranking_server_url");
			return _rankingSrvUrl;
		}
	}

	protected static string _vendor;
	public static string vendor
	{
		get
		{
			if( String.IsNullOrEmpty(_vendor) )
				_vendor = Setting.instance.GetStringValue(
				"/setting/ralratia/vendor");
			return _vendor;
		}
	}

	protected static string _attendAddress;
	
	public static string AttendAddress
	{
		get
		{
			if( string.IsNullOrEmpty(_attendAddress) )
				_attendAddress = Setting.instance.GetStringValue("/setting/game/attendance_server_url");
			return _attendAddress;
		}
	}
		
	/// <summary>
	/// -1 marks the value as not loaded; any negative value read back makes the next access query
	/// Setting again.
	/// </summary>
	protected static int _ReviewCount = -1;
	public static int reviewCount
	{
		get
		{
			if( 0 > _ReviewCount )
				_ReviewCount = Setting.instance.GetIntValue("/setting/review/count");
			return _ReviewCount;
		}
	}
	protected static int _ReviewPeriod = -1;
	public static int reviewPeriod
	{
		get
		{
			if( 0 > _ReviewPeriod )
				_ReviewPeriod = Setting.instance.GetIntValue("/setting/review/period");
			return _ReviewPeriod;
		}
	}	
}
