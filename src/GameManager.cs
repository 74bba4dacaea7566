using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using Maldives.Security;
using Maldives;

//=========================================
//    게임진행을 관장하는 class
//=========================================
public class GameManager : MonoBehaviour
{
	public enum DamageType
	{
		DEFAULT_DAMAGE = 0,		// 일반 공격
		CRITICAL_DAMAGE,		// 크리쳐 공격
		COMBO_DAMAGE,			// 콤보 공격
		DOWN_DAMAGE,			// 다운 공격
		
		DAMAGE_TYPE_COUNT,
	};
	
	public enum GameStateID	
	{
		GAME_MENU = 0,	// 메뉴 
		FIGHTING,		// 싸움 
		MEGA_PUNCH,		// 메가 펀치
		CORNER,			// 라운드 코너
		ROUND,			// 라운드
		KNOCK_OUT,		// 다운
		WAITING,		// 카운트다운 
		DECISION,		// 승부결정
		REFEREE,		// 심판카운트
		GAME_OVER,		// 패배
		GAME_WIN,		// 승리

		GAME_DRAW,		// 무승부
		TUTORIAL,		// 튜토리얼

		MEGA_READY,		// 메가펀치준비
		ENEMY_REGEN,	// 상대 리젠
	};

	public static GameManager	instance;
	public static GameEventHandler	eventHandler;

	protected static	LeagueManager		_LeagueManager = null;
	protected static	EventLeagueManager	_EventLeagueManager = null;
	protected static	BoxerAssociation	_theAssociation = null;
	protected static	MatchSimulator		_theSimulator = null;
	protected static	SkillManager		_skillManager = null;

	protected	MatchMission			_matchMission = new MatchMission();
	protected	AchievementManager		_achievements = new AchievementManager();

	protected	Bounds				_boundRing;

	protected	bool				_isPaused;

	public bool			_EventRewardToGacha;
	public string		_EventRewardToGachaID = string.Empty;

	public GameMode[]	_gameModes;  
	protected	GameMode			_curGameMode;
	protected	GameModeID			_changeMode;
	protected	string				_changePanel	= string.Empty;

	public RoundGirl	_roundGirl;
	
	protected MegaPunchState		_mpState; 

	protected	StateMachine		_stateMachine	= new StateMachine();
	protected	PlayMakerFSM		_FSM;

	protected	string				_reservedCommandName;

	public GameObject	_playerPrefab;
	public GameObject	_enemyPrefab;

	protected	Athlete				_player;
	protected	Athlete				_enemy;  
	protected	Athlete				_winner;
	protected	Athlete				_host;
	
	protected	int					_curEnemyIndex;
	protected	int					_comboHitCount;

	protected	Hashtable			_checkedCommands = new Hashtable();

	protected	int					_FightMoney = 1000;
	protected	bool				_playing;
	protected	bool				_rewarded;
	
	protected	int					_fromExp;
	protected	int					_toExp;
	protected	float				_prevExpRatio;
	protected	float				_curExpRatio;
	protected	int					_prevLv = 1;
	protected	int					_curLv = 1;
	protected	int					_prevExp;
	protected	int					_curExp;
	protected	float				_rewardMoneyRatio = 1.0f;

	protected	Athlete				_lastHitter;
	protected	float				_lastHitTime;

	protected	int					_curRound = 1;
	
	protected	Athlete				_dodger;
	protected	float				_dodgeEndTime;

	protected	float				_HitStopTime;

	protected	float				_totalRoundTime = 60.0f;
	protected	float				_elapsedRoundTime;

	protected	int					_trainingTurn;
	protected	ArrayList			_trainingPattern = new ArrayList();
	protected	ArrayList			_trainingInputs = new ArrayList();
	protected	TrainingInfo		_trainingInfo;
	protected	TrainingPatternInfo	_trainingPatternInfo;
	protected	float				_trainingTotalPoints;
	protected	float				_trainingSuccessPoints;

	protected	PlayMakerFSM		_cameraFSM;

	protected	Athlete				_firstHitter;
	protected	bool				_megaDown;
	protected	int					_maxComboHit;
	
	public GameManager()
	{
	}

	protected	float				_timer;
	protected	bool				m_started;

	public bool started { get { return m_started; } }

	public bool isPlaying { get { return _playing; } }

	public bool EventRewardToGacha {
		get{ return _EventRewardToGacha;} 
		set { _EventRewardToGacha = value ; }
	}

	public string EventRewardToGachaID {
		get{ return _EventRewardToGachaID;} 
		set { _EventRewardToGachaID = value ; }
	}
	
	public bool isTrainingAvailable
	{
		get
		{	
			StatUpgradeInfo trainingLimit = SaveData.GetUpgrade();
			StatUpgradeInfo	upgrade = instance.player.upgrades;
			return (trainingLimit.GetTotalPoint() < Constants.instance._trainLimitTotal)
				&& (upgrade.GetTotalPoint() < Constants.instance._statusTotalPointMax);
		}
	}

	public bool isStatusLimit
	{
		get
		{	
			StatUpgradeInfo upgrade = instance.player.upgrades;
			return (upgrade.GetTotalPoint() >= Constants.instance._statusTotalPointMax);
		}
	}
	
	public static LeagueManager leagueManager
	{
		get { return _LeagueManager; }
	}

	public static EventLeagueManager eventLeagueManager
	{
		get { return _EventLeagueManager; }
	}
	
	public static BoxerAssociation theAssociation
	{
		get { return _theAssociation; }
	}

	public static MatchSimulator theSimulator
	{
		get { return _theSimulator; }
	}

	protected MegaPunchState megapunchState { get { return _mpState; } }

	public MatchMission matchMission
	{
		get { return _matchMission; }
	}
	
	public AchievementManager achievementManager
	{
		get { return _achievements; }
	} 

	public SkillManager skillManager { get { return _skillManager; } }

	public bool hasCompleteAchievements { get { return 0 < _achievements.numCompletes; } }

	public Bounds boundRing
	{
		get { return _boundRing; }
	}  

	public PlayMakerFSM cameraFSM { get { return _cameraFSM; } }

	public PlayMakerFSM fsm { get { return _FSM; } }

	public RoundGirl roundGirl
	{
		get { return _roundGirl; }
	}

	public int fightMoney { 
		get { return _FightMoney; } 
		set { _FightMoney = value; } 
	}

	public bool paused { get { return _isPaused; } }

	public bool isRewarded { get { return _rewarded; } }

	public Athlete player { get { return _player; } }

	public Athlete host { get { return _host; } set { _host = value; } }

	public Athlete winner { get { return _winner; } set { _winner = value; } }

	public TrainingInfo trainingInfo { get { return _trainingInfo; } }

	public ArrayList trainingPattern { get { return _trainingPattern; } }

	public Athlete enemy { get { return _enemy; } }

	public StateMachine stateMachine { get { return _stateMachine; } }

	public GameMode curGameMode { get { return _curGameMode; }  }

	public GameManager.GameStateID curStateID { get { return (GameManager.GameStateID)stateMachine.CurState.ID; } }

	public GameState curState { get { return this.stateMachine.CurState as GameState; } }

	public int curEnemyIndex { get { return _curEnemyIndex; } }

	public string reservedCommandName { get { return _reservedCommandName; } set { _reservedCommandName = value; } }

	public int comboHitCount { get { return _comboHitCount; } }

	public int maxComboHit { get { return _maxComboHit; } }

	public int curRound { get { return _curRound; } }

	public int trainingTurn { get { return _trainingTurn; } }

	public TrainingTurnInfo curTurnInfo { get { return  _trainingInfo._Turns[_trainingTurn]; } }

	public float totalRoundTime { get { return _totalRoundTime; } set { _totalRoundTime = value; } }
	
	public float elapsedRoundTime { get { return _elapsedRoundTime; } 
		set { _elapsedRoundTime = Mathf.Min(value, _totalRoundTime); }
	}

	public float elapsedMatchTime { get { return Mathf.Max(0, _curRound-1) * _totalRoundTime + _elapsedRoundTime; } }

	public Athlete dodger { get { return _dodger; } }

	public float dodgeEndTime { get { return _dodgeEndTime; } }
      
	public float leftRoundTime { get { return Mathf.Max(0.0f, _totalRoundTime - _elapsedRoundTime); } }

	public bool isLevelUp { get { return _curLv > _prevLv; } }

	public bool isSomeoneDown { get { return player.down || enemy.down; } }
	
	public int rewardExp { get { return _curExp - _prevExp; } }

	public float curExpRatio { get { return _curExpRatio; } }

	public float prevExpRatio { get { return _prevExpRatio; } }

	public int prevLV { get { return _prevLv; } }

	public int curLV { get { return _curLv; } }

	public int prevXP { get { return _prevExp; } }

	public bool wonMatch { get { return _winner == _player; } }

	public bool wonKO { get { return _enemy.curDP == 0.0f; } }

	public bool isCleanKO { get { return _enemy.curHP <= 0.0f; } }

	public bool wonPerfect { get { return _player.perfect; } }

	public ev_int CleanKOReward
	{
		get
		{ 
			int rankIndex = _theAssociation.GetRankingIndex(_enemy.name);
			return Constants.instance.CleanKOReward * (ev_int)(rankIndex + 1);
		}
	}

	public bool DidWinTheGame(Athlete sender)
	{
		Athlete opponent = GetOpponent(sender);

		// 판정기준 : HP합계(0~100) + DP합계(0~100) + 다운횟수(0~2) + 데미지총합(0~100) + 홈(0~1power)

		float	senderHP = sender.curHP / sender.orgHP;
		float	opponentHP = opponent.curHP / opponent.orgHP;
		
		float	senderDP = sender.curDP / sender.maxHP;
		float	opponentDP = opponent.curDP / opponent.maxHP;

		if (0.0f == opponent.curDP)
		{
			return true;
		}

		if (0.0f == sender.curDP)
		{
			return false;
		}

		if (senderDP > opponentDP)
		{ 
			return true;
		}

		if (senderDP < opponentDP)
		{
			return false;
		}

		if (senderHP > opponentHP)
		{
			return true;
		}

		if (senderHP < opponentHP)
		{
			return false;
		}

		if (sender.downCount < opponent.downCount)
		{
			return true;
		}

		if (sender.downCount > opponent.downCount)
		{
			return false;
		}

		senderHP = sender.GetTotalDamagePoint();
		opponentHP = opponent.GetTotalDamagePoint(); 

		if (senderHP < opponentHP)
		{
			return true;
		}

		if (senderHP > opponentHP)
		{
			return false;
		}

		return IsHost(sender);
	}

	public bool DidWinByKO(Athlete sender)
	{
		Athlete opponent = GetOpponent(sender);
		//PerfectKO( DP가 0인경우)
		return sender.curDP == 0.0f || opponent.curDP == 0.0f;
	}
       
	//---------------------------------
	// security 메세지를 받아서 종료
	//---------------------------------
	public void NotifySecurityMessage(List<SecurityMessage> cont_message)
	{
		#if UNITY_EDITOR
		
		#else
		CommonAction.Quit();
		#endif
	}
	  
	//
	void Awake()
	{
		instance = this;

		// Security : Setup 호출
		SecurityManager.Instance.NotifySecurityDelegate = NotifySecurityMessage;
		SecurityManager.Instance.Start();

		GameObject	playerObj	= (GameObject)Instantiate(_playerPrefab);
		_player = (Athlete)playerObj.GetComponent(typeof(Athlete));
		
		GameObject	enemyObj	= (GameObject)Instantiate(_enemyPrefab);
		_enemy	= (Athlete)enemyObj.GetComponent(typeof(Athlete));
		_enemy.Show(false);

		eventHandler = new GameEventHandler();
		_LeagueManager = new LeagueManager();
		_EventLeagueManager = new EventLeagueManager();
		_theAssociation = new BoxerAssociation();
		_theSimulator = new MatchSimulator();

		CommonAction.BackUpGlobalValues();

		// 화면이 켜진 상태를 유지한다 (iOS 절전모드 방지)

		Screen.sleepTimeout = 0;

		RelationalTester.Init();

		_FSM = gameObject.GetComponent<PlayMakerFSM>();

		if( null != _FSM )
		{
			FsmGameObject fsmPlayer = fsm.FsmVariables.GetFsmGameObject("player");
			
			if( null != fsmPlayer )
			{
				fsmPlayer.Value = playerObj;
			}
			
			FsmGameObject fsmEnemy = fsm.FsmVariables.GetFsmGameObject("enemy");
			 
			if( null != fsmEnemy )
			{
				fsmEnemy.Value = enemyObj;
			}
			
			FsmBool fsmRegistered = fsm.FsmVariables.GetFsmBool("registered");
			if( null != fsmRegistered )
			{
				fsmRegistered.Value = SaveData.IsPlayerRegistered();
			}
		}
	}
	   
	void Start()     
	{     
		if( m_started )
			return;

		// 스킬 매니저 생성
		// 스킬에 따라서 각 Athlete에 state를 추가해준다.

		GameObject	skillManagerPrefab = Constants.instance._Skills;
		
		if( null != skillManagerPrefab )
		{
			GameObject	skillManagerObject = CommonAction.CreateGameObject( skillManagerPrefab );
			
			if( null != skillManagerObject )
			{
				_skillManager =  skillManagerObject.GetComponent<SkillManager>();
			}
		}

		if( null != theAssociation )
		{
			theAssociation.Load();
		}

		if( null != leagueManager )
		{
			leagueManager.Load();
		}

		if( null != eventLeagueManager )
		{
			eventLeagueManager.Load();
		}

		_matchMission.Init();
		_matchMission.Load();

		_achievements.Start();
        
		_boundRing = new Bounds(Constants.instance.boundRingCenter, Constants.instance.boundRingExtends);   
		   
		_HitStopTime = Constants.instance.hitStopTime;

		// 저장된 아이템 착용 값으로 선수를 꾸미고, 적용된 능력치를 획득
		  
		int[] 				itemArray = SaveData.GetWearingItems();

		StatUpgradeInfo		playerUpgrade = SaveData.GetLevelStatus();
		StatUpgradeInfo		upgrade = SaveData.GetUpgrade();
		playerUpgrade.Add(upgrade);
		ShopData.ApplyItemEffect(playerUpgrade, itemArray);

		UpdateLevelExp();
		UpdateExpRatio();
      
		player.SetStats(Constants.instance._PlayerStats);
		player.SetStats(playerUpgrade);
		player.name = SaveData.GetPlayerName();
		player.country = SaveData.GetPlayerCountry();

		// 카메라 FSM 참조

		_cameraFSM = Camera.mainCamera.GetComponent<PlayMakerFSM>();
		
		if( null != _cameraFSM )
		{
			FsmGameObject	fsmPlayer = _cameraFSM.FsmVariables.GetFsmGameObject("player");
			fsmPlayer.Value = player.gameObj;
			
			FsmGameObject	fsmEnemy = _cameraFSM.FsmVariables.GetFsmGameObject("enemy");
			fsmEnemy.Value = enemy.gameObj; 
		}

		ShopData.instance.DressUp(player, itemArray);

		player.Relax(true);
		enemy.Relax(true);
		enemy.Show(false);

		InitGameStates();
		InitGameModes();

		Reset();
	
		if(false == SaveData.IsPaidApp())
		{
			ShowAD();	// 광고 호출
		}
		  
		if(null != skillManager)
		{
			skillManager.ApplyPlayer(player);
			skillManager.OnStatusChanged();
            skillManager.CheckEventSkill();
		}
		
		if(null != ShopData.instance)
		{
			ShopData.instance.UpdatePrice();
		}

		// 이,벤,트, 서/비/스 초기화
		if(false != Setting.instance.GetBoolValue("/setting/event_service/enabled"))
		{
			string _gameID =Setting.instance.GetStringValue("/setting/event_service/game_id");
			string _apkVer = Setting.instance.GetStringValue("/setting/build/version");
			
			string _theLang = StringTable.instance.defaultLangId.ToString();
			string _cscode = RalratiaHelper.getCSCode();
			string _verName = Setting.instance.GetStringValue("/setting/version_name");

			EventService.instance.Init(_theLang, _verName, _gameID, _cscode, _apkVer);
		}

		m_started = true;
	}

	void ShowAD()
	{
		// AdPrefab이 있으면 Instantiate
		GameObject adSplash = Constants.instance._AdOnAppStart;
		if (null == adSplash) return;
		
		CommonAction.CreateGameObject(adSplash);
	}

	void InitGameModes()
	{
		for (int i = 0; i < _gameModes.Length; i++)
		{
			GameMode gameModeObj = _gameModes[i];
			gameModeObj.enabled = false;
		}

		SelectMode(GameModeID.MENU);
	}
	//-----------------------------------------
	//	게임 스테이트 초기화
	//-----------------------------------------
	void InitGameStates()
	{
		State				stateMenu		= stateMachine.AddState( new MenuState(0) );
		State				stateFighting   = stateMachine.AddState( new FightingState(1) );
		State				koState			= stateMachine.AddState( new KnockOutState(5) );
		State				waitState		= stateMachine.AddState( new WaitingState(6) );
		State				refState		= stateMachine.AddState( new RefereeState(8) );
		State				overState		= stateMachine.AddState( new GameOverState(9) );
		State				winState		= stateMachine.AddState( new GameWinState(10) );
		State				drawState		= stateMachine.AddState( new GameDrawState(11) );
		State				cornerState		= stateMachine.AddState( new CornerState(3) );
		State				roundState		= stateMachine.AddState( new RoundState(4) );
		State				decisionState	= stateMachine.AddState( new DecisionState(7) );

		_mpState						= stateMachine.AddState( new MegaPunchState(2) ) as MegaPunchState;

		stateMachine.AddState( new TutorialState(12) );
		State				megaReadyState	= stateMachine.AddState( new MegaReadyState(13) );
		State				enemyRegenState	= stateMachine.AddState( new EnemyRegenState(14) );

		// 메뉴
		
		stateMenu.SetStateChangeByInput( 4, roundState );
		
		// 파이트
		
		roundState.SetStateChangeByInput( 1, stateFighting );
		roundState.SetStateChangeByInput( 0, stateMenu );
		
		stateFighting.SetStateChangeByInput( 5, koState );
		stateFighting.SetStateChangeByInput( 6, waitState );
		stateFighting.SetStateChangeByInput( 3, cornerState );
		stateFighting.SetStateChangeByInput( 7, decisionState );
		stateFighting.SetStateChangeByInput( 2, _mpState );
		stateFighting.SetStateChangeByInput( 0, stateMenu );
		
		stateFighting.SetStateChangeByInput( 13, megaReadyState );
		stateFighting.SetStateChangeByInput( 14, enemyRegenState );
		
		// megapunch
		
		_mpState.SetStateChangeByInput( 1, stateFighting );
		_mpState.SetStateChangeByInput( 5, koState );
		_mpState.SetStateChangeByInput( 6, waitState );
		_mpState.SetStateChangeByInput( 0, stateMenu );
		_mpState.SetStateChangeByInput( 14, enemyRegenState );
		
		megaReadyState.SetStateChangeByInput( 1, stateFighting );

		enemyRegenState.SetStateChangeByInput( 1, stateFighting );
		enemyRegenState.SetStateChangeByInput( 9, overState );

		// 코너에서 
		
		cornerState.SetStateChangeByInput( 4, roundState );
		cornerState.SetStateChangeByInput( 0, stateMenu );

		// 판정상황
		
		decisionState.SetStateChangeByInput( 9, overState );
		decisionState.SetStateChangeByInput( 10, winState );
		decisionState.SetStateChangeByInput( 11, drawState );
		decisionState.SetStateChangeByInput( 0, stateMenu );
		
		// 카운트 다운
		
		koState.SetStateChangeByInput( 9, overState );
		koState.SetStateChangeByInput( 8, refState );
		koState.SetStateChangeByInput( 0, stateMenu );
		
		// 기다림 
		
		waitState.SetStateChangeByInput( 10, winState );
		waitState.SetStateChangeByInput( 9, overState );
		waitState.SetStateChangeByInput( 8, refState );
		waitState.SetStateChangeByInput( 0, stateMenu );
		
		// 심판
		
		refState.SetStateChangeByInput( 1, stateFighting );
			refState.SetStateChangeByInput( 0, stateMenu );
		
		// 게임 종료
		
		overState.SetStateChangeByInput( 0, stateMenu );
		
		// 승리 판정
		
		winState.SetStateChangeByInput( 0, stateMenu );
		
		// 무승부
		
		drawState.SetStateChangeByInput( 0, stateMenu );
		
		// 상태 머신 초기화 
		
		_stateMachine.CurState = stateMenu;
		_stateMachine.CurState.OnEnterState();
	}

	public bool IsPlayable(GameModeID modeID)
	{
		for (int i = 0;  i < _gameModes.Length; i++)
		{
			GameMode modeObj = _gameModes[i];

			if (null != modeObj && modeObj.modeID == modeID)
			{
				return _gameModes[i].IsPlayable();
			}
		}

		return true;
	}
	
	public void SelectMode(GameModeID modeID)
	{
		for (int i = 0;  i < _gameModes.Length; i++)
		{
			GameMode modeObj = _gameModes[i];
			if (null != modeObj && modeObj.modeID == modeID)
			{   
				GameMode previousMode = _curGameMode;

				_curGameMode = _gameModes[i];
				_curGameMode.OnSelected();
				_curGameMode.enabled = true; 

				if (null != previousMode && previousMode != modeObj)
				{
					previousMode.OnLeaveMode();
					previousMode.enabled = false;
				}

				return;
			}
		}

		Debug.Log("Wrong Game Mode!!!");
		_curGameMode = null; 
	}
	
	public Athlete SwitchBoxer(Athlete boxer)
	{
		Athlete oldBoxer = enemy;
		_enemy = boxer;
		boxer.gameObj.SetActiveRecursively(true); 

		_FSM = gameObject.GetComponent<PlayMakerFSM>();

		if( null != _FSM )
		{	
			FsmGameObject	fsmEnemy = fsm.FsmVariables.GetFsmGameObject("enemy");
			
			if( null != fsmEnemy )
			{
				fsmEnemy.Value = boxer.gameObj;
			}
		}

		return oldBoxer;
	}

	public bool CheckGameState(GameStateID stateID)
	{
		if (null == stateMachine || null == stateMachine.CurState)
		{
			return false;
		}

		return stateMachine.CurState.ID == (int)stateID;
	}

	public bool CheckGameMode(GameModeID modeID)
	{
		if (null == curGameMode)
		{
			return false;
		}

		return curGameMode.modeID == modeID;
	}

	public void LookAtEachOther(bool active)
	{
		player.activeLookAt = active;
		enemy.activeLookAt = active;
	}
	 
	public bool IsPlayer(Athlete target)
	{
		return player == target ? true : false;
	}

	public bool IsHost(Athlete boxer)
	{
		return host == boxer ? true : false;
	}

	public Athlete GetOpponent(Athlete self)
	{
		return player == self ? enemy : player;
	}

	public Athlete GetDowner()
	{
		return player.curDP == 0.0f ? player : enemy;
	}

	public bool IsOpponentDown(Athlete self)
	{
		Athlete	opponent = GetOpponent(self);

		if (null == opponent)
		{
			return false;
		}

		return opponent.CheckState(Athlete.StateID.DOWN);
    }

    void EventSkillProc()
    {
        SkillAttribute skilled = _skillManager.GetEventSkill();
        if (skilled != null)
        {
            skilled.LastUsingTime = EventService.instance.RealTime;
            if (skilled.LastUsingTime.CompareTo(skilled.ExpiredTime) >= 0 && curStateID == GameStateID.GAME_MENU)
            {
                skillManager.RemoveEventSkill(skilled.id);
            }
        }
    }

    //이벤트 스킬 종료 시간 계산 용
    void OnApplicationPause()
    {
        if(skillManager != null)
        {
            print("pause");
            skillManager.SaveRemainEvent(skillManager.GetEventSkill());
        }
    }

	void Update()
	{
		_timer += Time.deltaTime;
		if( _timer > 1.0f )
		{
			EventSkillProc();
			_timer = 0.0f;
		}

		if (paused) return;

		curGameMode.UpdateBoxers();
		
		if( null != _stateMachine )
		{
			_stateMachine.Update();
		}
	} 
	
	//-----------------------------------------
	//	레이지 체크
	//-----------------------------------------
	bool RageCheck(Athlete sender)
	{
		float orgAngerHP = sender.maxHP * (Constants.instance._RageActivePercent / 100.0f);
		
		if(orgAngerHP > sender.curHP)
		{
			if(sender.rageGauge < 1.0f)
			{
				sender.isRage = false;
				sender.rageGauge = 1.0f;
			}
			
			return true;
		}
		
		return false;
	}
	
	//-----------------------------------------
	//	레이지전용 메타
	//-----------------------------------------
	public void ProcRageConsume()
	{
		float matchTime = elapsedMatchTime;

		if(!RageCheck(player))
		{
			player.ConsumeRage(matchTime);
		}
		
		if(!RageCheck(enemy))
		{
			enemy.ConsumeRage(matchTime);
		}
	}
	//-----------------------------------------
	//	일시정지 
	//-----------------------------------------
	public void Pause(bool bPause)
	{    
		if (null == TimeScaleManager.instance)
		{
			if (bPause)
			{
				Time.timeScale = 0;
			}
			else
			{
				Time.timeScale = 1.0f; 
			}
		}
		else
		{
			TimeScaleManager.instance.Pause(bPause);
		}
		
		_isPaused = bPause;
	}
	//-----------------------------------------
	//	게임시작
	//-----------------------------------------
	public void StartGame()
	{
		Reset();

		_playing		= true;
		_prevLv			= SaveData.GetLevel();
		_prevExp		= SaveData.GetExp();
		_prevExpRatio	= _curExpRatio;

		curGameMode.OnGameStart();
		eventHandler.OnGameStart();

		CologHelper.OnGameStart(curGameMode.modeID);
	}

	//-----------------------------------------
	//	게임포기
	//-----------------------------------------
	public void QuitGame()
	{
		_playing = false;
		_rewarded = true;

		AudienceManager.instance.StopFlashes();
		CommonAction.SafeDestroyWithTag("InGameEffect");

		curGameMode.OnGameQuit();

		if (!player.down) player.Relax(true);
		if (!enemy.down) enemy.Relax(true);

		player.Reset();
		enemy.Reset();
	}
	//-----------------------------------------
	//	게임종료
	//-----------------------------------------
	public void EndGame()
	{
		_playing = false;

		player.Relax();
		enemy.Relax();

		player.Reset();
		enemy.Reset();
		  
		AudienceManager.instance.StopFlashes();
		CommonAction.SafeDestroyWithTag("InGameEffect");
		
		StateInputForce(GameStateID.GAME_MENU);

		CologHelper.OnGameEnd();
	}

	//-----------------------------------------
	//	챔피언쉽을 진행하기위한 것
	//-----------------------------------------
	public void NewLeague(string id, int level) 
	{
		level = Mathf.Min(SaveData.GetLeagueLevel(id), level);

		theAssociation.ClearDeletedCustomBoxers();
		
		leagueManager.NewLeague(id, level);

		matchMission.OnNewLeague();
	}

	public void NewEventLeague(string id, int level)
	{
		theAssociation.ClearDeletedCustomBoxers();

		eventLeagueManager.NewLeague(id, level);

		matchMission.OnNewLeague();
	}

	//-----------------------------------------
	//	챔피언쉽을을 중단한다
	//-----------------------------------------
	public void AbandonLeague()
	{
		leagueManager.AbandonLeague();
		matchMission.Reset();
	}
	public void AbandonEventLeague()
	{
		eventLeagueManager.AbandonLeague();
		matchMission.Reset();
	}

	//-----------------------------------------
	//	상태를 변경한다.
	//-----------------------------------------
	public void StateInput(GameStateID stateID)
	{
		_stateMachine.Input((int)stateID);
	}

	public void StateInputForce(GameStateID stateID)
	{
		State	state = _stateMachine.GetState((int)stateID);

		if (null == state)
		{
			return;
		}

		_stateMachine.ChangeState(state);
	}


	//-----------------------------------------
	//	마지막 현타 카운트를 리셋한다.
	//-----------------------------------------
	public void ResetComboHit()
	{
		_lastHitTime = 0.0f;
		_comboHitCount = 0;
	}

	public bool CheckComboHit(Athlete hitter)
	{
		if (false == IsPlayer(hitter))
		{
			ResetComboHit();

			return false;
		}

		_comboHitCount++;
		_lastHitTime = Time.time;

		_maxComboHit = Mathf.Max(_comboHitCount, _maxComboHit);

		return (1 < _comboHitCount) ? true : false;
	}

	//-----------------------------------------
	//	초기화
	//-----------------------------------------
	public void Reset()
	{
		_rewardMoneyRatio = 1.0f;

		_firstHitter = null;
		_megaDown = false;
		_comboHitCount = 0;
		_maxComboHit = 0;
		_lastHitter = null;
		_lastHitTime = 0.0f;

		_checkedCommands.Clear();

		_winner = null;
		_rewarded = false;

		ResetPlayers();
		ResetRound();
	}
	//-----------------------------------------
	//	플레이어 클래스 초기화
	//-----------------------------------------
	public void ResetPlayers()
	{
		player.Reset();
		enemy.Reset();
	}

	//-----------------------------------------
	//	라운드 초기화
	//-----------------------------------------
	public void ResetRound()
	{
		_curRound = 1;
		totalRoundTime = curGameMode.roundTime;
		elapsedRoundTime = 0.0f;
	}

	// 다음 라운드로 넘어갈 때 초기화
	public void ContinueRound()
	{
		_curRound++;
		elapsedRoundTime = 0.0f;
		StateInput(GameStateID.ROUND);
	}

	public void OnMatchReward(int money, int xp)
	{
		if (0 < money)
		{
			SaveData.SetMoney(false, money + SaveData.GetMoney(false));
		}

		if (0 < xp)
		{
			int maxExp = Constants.instance.GetMaxExp(_curLv + 1);

			if (curLV < Constants.instance.maxLevel - 1)
			{
				maxExp -= 1;	// 최대레벨로 도달해도 레벨업은 해야한다.
			}

			_curExp = Mathf.Min(_prevExp + xp, maxExp);
			_curLv = Mathf.Min(Constants.instance.GetLevel(_curExp), _curLv + 1);

			SaveData.SetExp(_curExp);
			SaveData.SetLevel(_curLv);

			if (_curLv > _prevLv)
			{
				UpdateLevelExp();
			}

			UpdateExpRatio();

			if(isLevelUp)
			{
				ShopData.instance.OnLevelUp();
				CologHelper.OnLevelUp(false);
			}
		}

		_rewarded = true;
	}

	public void MatchReward()
	{
		if (isRewarded) return;

		curGameMode.MatchReward();
	}

	public void ReportGameResult()
	{
		if (false == curGameMode.reportGameResult)
		{
			return;
		}

		BoxerData boxer = _theAssociation.GetBoxer(_enemy.name);

		if (null == boxer || boxer.custom)
		{
			return;
		}

		// 매치 결과 로그
		CologHelper.OnGameResult(_enemy.name, wonMatch, wonKO);
	} 

	//-----------------------------------------
	//	레벨업
	//-----------------------------------------
	public void PurchaseLevelUp()
	{
		int	level	= SaveData.GetLevel();

		if (level >= Constants.instance.maxLevel)
		{
			GUIEventHandler.instance.OnPurchaseLevelUpMaxLimit();
			return;
		}

		int	cost	= Constants.instance.GetLevelUpCost(level);

		if (cost <= 0)
		{
			GUIEventHandler.instance.OnNotAvailableItem();
			return;
		}

		int	tallenor	= SaveData.GetTallenor();   

		if (tallenor < cost)
		{
			GUIEventHandler.instance.OnNotEnoughTallenor();
			return;
		}

		int	exp	= Constants.instance.GetMaxExp(level);

		SaveData.SetTallenor(tallenor - cost);
		SaveData.SetExp(exp); 
		SaveData.SetLevel(level + 1);

		SaveData.AddEventCount("BuyLevel", 1);    

		UpdateLevelExp();

		UpdateExpRatio();

		ShopData.instance.OnLevelUp();

		CologHelper.OnLevelUp(true); 

		FlurryHelper.OnLevelUp();

		GUIEventHandler.instance.OnPurchaseLevelUpSuccess();
	}   

	//-----------------------------------------
	// 부스터 아이템 구입
	//-----------------------------------------
	public void BuyItem(eBoosterType type, ShopItemInfo item)
	{
		if (null == item)
		{
			Debug.Log("No Item Info");
			return;
		}

		if (false == item.purchasable)
		{
			GUIEventHandler.instance.OnNotAvailableItem();
			return;
		}

		bool	isCash	= item.cash;

		int		amount	= SaveData.GetMoney(isCash);
		if (amount < item.coin)
		{
			GUIEventHandler.instance.OnNotEnoughMoney(isCash);
			return;
		}

		int		boosterCount = 0;

		if (null != item.MergedEffect && 0 < item.MergedEffect.Length)
		{
			boosterCount = item.MergedEffect[0].GetValue();
		}

		SaveData.SetBoostCount(type, SaveData.GetBoostCount(type) + boosterCount);

		SaveData.SetMoney(isCash, amount - item.coin);

		FlurryHelper.OnBuyItem(item.referenceName, false);

		// 아이템 구입 로그
		CologHelper.OnBuyItem(item.referenceName);

		GUIEventHandler.instance.OnBoughtBoost();
	}

	public void BuyItem(SetItemInfo set, bool skipWarning)
	{
		if (null == set)
		{
			return;
		}

		if (false == skipWarning && set.duplicated)
		{
			GUIEventHandler.instance.OnDuplicatedSetItem();
			return;
		}

		BuyItem(set as ShopItemInfo);
	}
	//-----------------------------------------
	//	스킨으로 부터 받은 아이템을 산다
	//-----------------------------------------
	public void BuyItem(ShopItemInfo item)
	{
		BuyItem(item, false);
	}

	public void BuyItem(ShopItemInfo item, bool skipNotice)
	{
		if (null == item)
		{
			Debug.Log("No Item Info");
			return;
		}

		if (false == item.purchasable)
		{
			GUIEventHandler.instance.OnNotAvailableItem();
			return;
		}

		// 세트로만 구입가능한 아이템
		if (ShopItemInfo.ItemType.SET != item.itemType && item.setOnly)
		{
			GUIEventHandler.instance.OnOnlyForSetItem();
			return;
		}

		if (item.locked)
		{
			GUIEventHandler.instance.OnShopItemLevelLimit(item.level);
			return;
		}

		if (item.purchased)
		{
			GUIEventHandler.instance.OnAlreadyPurchased();
			return;
		}
		
		if (false == skipNotice && ShopData.instance.IsSetItem(item.itemID))
		{
			GUIEventHandler.instance.RecommendSetItem();
			return;
		}

		if (true == item.cash)
		{
			// 사용자가 보유중인 캐쉬
			int	tallenor	= SaveData.GetTallenor();

			// 구입가능 여부 체크
			if (tallenor < item.coin)
			{
				GUIEventHandler.instance.OnNotEnoughTallenor();
				Debug.Log("Not Enough Cash");

				return;
			}

			SaveData.SetTallenor(tallenor - item.coin);
		}
		else
		{
			int		coin	= SaveData.GetCoin();

			if (coin < item.coin) 
			{
				GUIEventHandler.instance.OnNotEnoughCoin();

				Debug.Log("Not Enough Money");

				return;
			}

			SaveData.SetCoin(coin - item.coin);
		}

		item.OnBuyItem();

		eventHandler.OnBoughtItem();
		achievementManager.OnBuyItem();
		skillManager.OnStatusChanged();

		GUIEventHandler.instance.OnBoughtItem();
	}

	//-----------------------------------------
	//	스킬을 산다
	//-----------------------------------------
	//--------------------------------------------------------------
	// 공통화
	//--------------------------------------------------------------
	public void BuySkill(int id)
	{
		if (null == skillManager)
		{
			Debug.LogError("No Skill Manager");
			return;
		}

		SkillAttribute currentSkill = skillManager.GetSkillAttribute(id);
		if (null == currentSkill)
		{
			Debug.Log("No Skill Info : " + id);
			return;
		}

		int	skillLevel	= SaveData.GetSkillLevel(id);

		if (skillLevel == currentSkill._MaxLevel)
		{
			GUIEventHandler.instance.OnShopSkillMaxLevel();
			return;
		}

		if (currentSkill.IsLocked(player.upgrades, skillLevel))
		{
			GUIEventHandler.instance.OnShopSkillStatusLimit();
			return;
		}

		int currentMoney = SaveData.GetMoney(currentSkill.tallenor);
		int cost = currentSkill.GetCost(skillLevel);

		if (0 >= cost)
		{
			GUIEventHandler.instance.OnNotAvailableItem();
			return;
		}

		if (currentMoney < cost)
		{
			GUIEventHandler.instance.OnNotEnoughMoney(currentSkill.tallenor);
			return;
		}

		SaveData.SetMoney(currentSkill.tallenor, currentMoney - cost);

		skillManager.Buy(id);
		
		SaveData.AddEventCount("BuySkill", 1);

		CologHelper.OnBuySkill(currentSkill.name, skillLevel + 1); 
		
		FlurryHelper.OnBuySkill(currentSkill, skillLevel + 1);

		GUIEventHandler.instance.OnBuySkillSuccess();
	}

	//-----------------------------------------
	//	혈통 능력치 상승 
	//-----------------------------------------  
	//--------------------------------------------------------------
	// 공통화
	//--------------------------------------------------------------
	public void UpgradeLevelStatus(StatUpgradeInfo.Type type, int point)
	{
		if (point > GameEventHandler.GetLeftStatusPoint())
		{
			return;
		}

		int				totalLtimit = Constants.instance.maxLevelStatusPoint;
		StatUpgradeInfo value = SaveData.GetLevelStatus();
		int				total = value.GetTotalPoint();
		if (total + point > totalLtimit)
		{
			return;
		}

		int value2 = value.GetValue(type) + point;
		int value3 = instance.player.upgrades.GetTotalPoint() + point;

		if (value2 > Constants.instance._statusPointMax || value3 > Constants.instance._statusTotalPointMax)
		{
			return;
		}

		value.SetValue(type, value2);

		SaveData.SetLevelStatus(value);

		StatUpgradeInfo	userUpgarde		= SaveData.GetUpgrade();
		value.Add(userUpgarde);

		ShopData.ApplyItemEffect(value, SaveData.GetWearingItems());

		player.SetStats(value);
		
		ShopData.instance.UpdatePrice();

		GUIEventHandler.instance.OnStatusUpgrade();

		skillManager.OnStatusChanged();
	}


	//-----------------------------------------
	//	훈련을 산다
	//-----------------------------------------
	public void Train(ShopItemInfo item)
	{
		if (null == item)
		{
			Debug.Log("No Item Info");
			return;
		}

		bool	isCash	= item.cash;

		if (0 >= item.coin)
		{
			GUIEventHandler.instance.OnNotAvailableItem();
			return;
		}

		int		amount	= isCash ? SaveData.GetTallenor() : SaveData.GetCoin();

		if (amount < item.coin)
		{
			if (true == isCash)
			{
				GUIEventHandler.instance.OnNotEnoughTallenor();
			}	
			else
			{
				GUIEventHandler.instance.OnNotEnoughCoin();
			}

			return;
		}

		if (false == isTrainingAvailable)
		{
			GUIEventHandler.instance.OnTrainingLimit(true);
			return;
		}

		StatUpgradeInfo	backup	= SaveData.GetUpgrade();
		StatUpgradeInfo	upgrade	= backup.Clone();

		int			maxAbilityPoint	= Constants.instance._statusPointMax;
		int			maxTotalPoint	= Constants.instance._trainLimitTotal;

		item.ApplyItemEffect(upgrade, maxAbilityPoint, maxTotalPoint);

		if (upgrade.Compare(backup))
		{
			bool	isFree	= true;

			foreach (ItemEffect effect in item._effects)
			{
				if (0 < effect.GetValue())
				{
					isFree	= false;
					break;
				}
			}

			if (isFree)
			{
				GUIEventHandler.instance.OnTrainingNotAvailable();
			}
			else
			{
				GUIEventHandler.instance.OnTrainingLimit(false);
			}

			return;
		}

		SaveData.SetUpgrade(upgrade);

		if (isCash)
		{
			SaveData.SetTallenor(amount - item.coin);
		}
		else
		{
			SaveData.SetCoin(amount - item.coin);
		}

		StatUpgradeInfo	playerUpgrade	= SaveData.GetLevelStatus();
		playerUpgrade.Add(upgrade);

		ShopData.ApplyItemEffect(playerUpgrade, SaveData.GetWearingItems());

		player.SetStats(playerUpgrade);
		
		item.OnBuyItem();

		ShopData.instance.UpdatePrice();

		GUIEventHandler.instance.OnTrainingSuccess(backup, upgrade);

		eventHandler.OnTrainingEnd(backup, upgrade);

		skillManager.OnStatusChanged();

		curGameMode.CheckPopupNotice();

		SaveData.AddEventCount("Training", 1);

		FlurryHelper.OnTraining(item.referenceName);
	}

	public void RandomEnemyStats()
	{
		RandomEnemyStats(Constants.instance._statusPointMax);
	}

	public void RandomEnemyStats(int max)
	{
		int	val	= Mathf.Clamp(max, 0, Constants.instance._statusPointMax);

		enemy.SetStats(StatUpgradeInfo.Random(0, val));
	}

	//-----------------------------------------
	//	선수 등록 
	//-----------------------------------------
	public void RegisterBoxer(string name)
	{
		Athlete		enemy		= instance.enemy;
		string		faceFileName	= Constants.instance.GetEnemyNameByRandom();
		int			skin		= -1;
		int[]		wearings	= ShopData.instance.currentWearings;

		if (null != wearings)
		{
			for (int i = 0; i < wearings.Length; i++) 
			{
				ShopItemInfo aItem = ShopData.instance.GetItemInfo(wearings[i]);

				if (null != aItem && ShopItemInfo.ItemType.SKIN == aItem.itemType)
				{
					skin = wearings[i];
					break;
				}
			}
		}

		StatUpgradeInfo upgrade = enemy.upgrades.Clone();
		  
		theAssociation.Register(name, faceFileName, skin, upgrade);

		if (null == theAssociation.challenger)
		{
			SaveData.SetLastSelectedBoxer(name);
		}

		GUIEventHandler.instance.OnRegisterBoxerSuccess();
	}

	//-----------------------------------------
	//	메가펀치를 날린다
	//-----------------------------------------
	public void DoMegaPunch()
	{
		if (false == CheckGameState(GameStateID.FIGHTING)) return;

		player.ResetReservedActions();
		player.MegaPunch();
	}

	//-----------------------------------------
	//	공격
	//-----------------------------------------
	// 커맨드입력을 통한공격
	public void DoAttack(Athlete.NewActionID command)
	{
		if (false == InputManager.instance.inputEnabled) return;

		player.DoAction(command);
	}

	public void DoAttack(Athlete.SideType side, Athlete.ActionType attack)
	{
		if (false == InputManager.instance.inputEnabled) return;

		if (attack == Athlete.ActionType.JAB)
		{
			if (Athlete.SideType.LEFT == side)
			{
				player.Attack(Athlete.NewActionID.DO_JAB_L);
			}
			else
			{
				player.Attack(Athlete.NewActionID.DO_JAB_R);
			}
		}

		if (Athlete.ActionType.HOOK == attack)
		{
			if (Athlete.SideType.LEFT == side)
			{
				player.Attack(Athlete.NewActionID.DO_HOOK_L);
			}
			else
			{
				player.Attack(Athlete.NewActionID.DO_HOOK_R);
			}
		}

		if (Athlete.ActionType.UPPERCUT == attack)
		{
			if (Athlete.SideType.LEFT == side)
			{
				player.Attack(Athlete.NewActionID.DO_UPPERCUT_L);
			}
			else
			{
				player.Attack(Athlete.NewActionID.DO_UPPERCUT_R);
			}
		}
	}

	//-----------------------------------------
	//	위빙 
	//-----------------------------------------
	public void DoWeaving(bool left)
	{
		if (false == CheckGameState(GameStateID.FIGHTING) && 
			false == CheckGameState(GameStateID.TUTORIAL)) 
		{
			return;
		}  

		player.ResetReservedActions();
		player.Weaving(left);
    }

    //-----------------------------------------
    //	가드
    //-----------------------------------------
    public void DoGuard()
	{
		if (false == CheckGameState(GameStateID.FIGHTING) && 
			false == CheckGameState(GameStateID.TUTORIAL)) 
		{
			return;
		}  
		player.ResetReservedActions();    
		player.Guard();
	}
	//-----------------------------------------
	//	릴랙스
	//-----------------------------------------
	public void DoRelax()
	{
		player.ResetReservedActions();
		player.Relax();
	}
	//-----------------------------------------
	//	도발
	//-----------------------------------------
	public void DoProvoke()
	{
		if (CheckGameState(GameStateID.MEGA_PUNCH)) return;
		
		curGameMode.DoProvoke();
	}

	public void DoCeremony()
	{
		if (CheckGameState(GameStateID.MEGA_PUNCH)) return;
		
		curGameMode.DoCeremony();
	}
	//-----------------------------------------
	//	일어서
	//-----------------------------------------
	public void DoStandUp()
	{
		TryToStandUp(player);
	}

	public void OnLeaveAttackState(Athlete hitter)
	{ 
	}

	//-----------------------------------------
	//	때려
	//-----------------------------------------
	public void TryToHit(Athlete hitter)
	{
		Athlete opponent = GetOpponent(hitter);
		
		if (CheckGameState(GameStateID.MEGA_PUNCH))
		{
			ProcMegaPunchHit(hitter, opponent);
			
			return;
		}

		if (false == CheckGameState(GameStateID.TUTORIAL))
		{
			// 본인 레이지 게이지 증가
			hitter.rageGauge += GameEventHandler.CalcRageGauge(hitter);
		}

		NewAttackResult result = curGameMode.CalcAttackResult(hitter, opponent);

		if(null == result)
		{
			return;
		}

		if (NewAttackResult.eResult.MISS == result.result)
		{
			ProcDodge(hitter, opponent);
		}
		else if (hitter.megaPunch)
		{
			ProcMegaPunchSuccess(hitter, opponent, result);
		}
		else
		{
			NewProcHit(hitter, opponent, result);
		}

		hitter.record.OnAttackResult(result);
	}  

	protected void IncreaseComboCount()
	{
		if (0 == _comboHitCount)
		{
			_comboHitCount = 1;
		}

		_comboHitCount++;
	}

	protected void ProcComboHit(Athlete hitter, float hitTime, bool success, bool combo)
	{
		if (false == success)
		{
			_lastHitter = null;
			_comboHitCount = 0;

			return;
		}

		if (_lastHitter != hitter)
		{
			_comboHitCount = 1;
		}

		if (combo)
		{
			_comboHitCount++;

			hitter.record.OnCombo(_comboHitCount);

			if(IsPlayer(hitter))
			{
				eventHandler.OnComboHit(_comboHitCount);
			}
		}

		_lastHitter = hitter;
		_lastHitTime = hitTime;
	}

	public void NewProcHit(Athlete hitter, Athlete target, NewAttackResult result)
	{
		if (false == CheckGameState(GameStateID.TUTORIAL))
		{
			ProcDamageTarget(target, result.damageDP, result.damageHP, result.damageType);

			ProcComboHit(hitter, hitter.GetHitTime(), result.success, result.combo);

			if (curGameMode.CheckGroggy(hitter, target))
			{
				target.Groggy(GameEventHandler.CalcGroggyTime(hitter, target));
			}
		}
		 
		if (false == result.miss && 0.0f < _HitStopTime)
		{
			hitter.PauseAnim(_HitStopTime);
		}

		if (result.hit)
		{
			//	위빙 실패
			if (target.CheckState(Athlete.StateID.WEEVING))
			{
				eventHandler.OnWeavingFail(hitter, target);
			}

			if (false == target.superArmor)
			{
				ProcGetHit(hitter, target);
			}
		}

		if(result.blocked)
		{
			target.PlayAnim("GuardHit");
		}  

		if (result.success)
		{
			ProcFirstHit(hitter, target);

			if (false == result.hit)
			{
				target.Cry();
			}
		}

		curGameMode.OnHit(hitter, target, result);

		if (0.0f == target.curDP)
		{
			target.Down(); 
		} 
	} 

	public void ProcMegaPunchSuccess(Athlete hitter, Athlete target, NewAttackResult result)
	{
		megapunchState.hitter = hitter;
		megapunchState.target = target;

		eventHandler.OnMegaPunchSuccess(hitter, target);
		
		StateInput(GameStateID.MEGA_PUNCH);

		ProcMegaPunchHit(hitter, target);
	}

	public void ProcMegaPunchHit(Athlete hitter, Athlete target)
	{
		ProcComboHit(hitter, hitter.GetHitTime(), true, true);

		if (0 == hitter.reservedActionCount)
		{
			ProcMegaPunchFinish(hitter, target);

			return;
		}

		NewAttackResult result = new NewAttackResult();

		result.result = NewAttackResult.eResult.COUNTER;
		result.hit = true;
		result.hitter = hitter;
		result.target = target;
		result.attack = hitter.curAttack;
			
		ProcGetHit(hitter, target);

		eventHandler.OnMegaPunchHit(hitter, target, result);

		hitter.DoNextAction();
	}

	private void ProcGetHit(Athlete hitter, Athlete target)
	{
		target.GetHit();
	}

	private void ProcFirstHit(Athlete hitter, Athlete target)
	{
		if (null != _firstHitter)
		{
			return;
		}

		_firstHitter = hitter;

		eventHandler.OnFirstHit(hitter);
	}

	public void ProcMegaPunchFinish(Athlete hitter, Athlete target)
	{
		float damageDP = 0.0f;
		float damageHP = 0.0f;
		NewAttackResult result = new NewAttackResult();

		result.result = NewAttackResult.eResult.COUNTER;
		result.hit = true;
		result.hitter = hitter;
		result.target = target;
		result.attack = hitter.curAttack;

		GameEventHandler.CalcMegaPunchDamage(ref damageDP, ref damageHP, hitter, target);
		ProcDamageTarget(target, damageDP, damageHP, DamageType.COMBO_DAMAGE);

		eventHandler.OnMegaPunchHit(hitter, target, result);

		if (0.0f == target.curDP)
		{
			_megaDown = true;
			target.Down(); 
		} 
		else
		{
			target.GetHit();
		}
	}

	//-----------------------------------------
	//	카운트를 셀 수 있는 상태인지를 검사한다.
	//-----------------------------------------
	public void TryToCountdown(Athlete loser)
	{
		curGameMode.TryToCountdown(loser);
	}

	public void TryToStandUp(Athlete sender)
	{
		sender.curDP	= sender.curHP;
		sender.Recover();

		StateInput(GameStateID.REFEREE);

		_megaDown		= false;
	}

	//-----------------------------------------
	//	타겟에 데미지를 준다.
	//-----------------------------------------
	public void ProcDamageTarget(Athlete target, float dp, float hp, DamageType type)
	{
		target.ProcHitDamage(dp, hp, type);
		
		if (GameEventHandler.CheckBruise(target, dp, hp))
		{
			target.Bruise();
		}

		GUIEventHandler.instance.UpdateHealthGauge(target);
		 
		if (false == CheckGameState(GameStateID.TUTORIAL))
		{
			// 레이지 게이지 증가
			target.rageGauge += GameEventHandler.CalcRageGauge(target, dp, hp);	
		}
	}

	public bool IsSpecialEventTarget(Athlete boxer)
	{
		return curGameMode.IsSpecialEventTarget(boxer);
	}

	public void ProcDodge(Athlete hitter, Athlete target)
	{
		float	animTime = hitter.GetLeftTime();
	
		if (0.0f < animTime && IsSpecialEventTarget(target))
		{
			TimeScaleManager.instance.SetTimeScale(Constants.instance._EventTimeScale._PerfectDodge, animTime);

			_dodgeEndTime = Time.time + animTime;
			_dodger = target;
		}
		
		eventHandler.OnWeavingSuccess(hitter, target);

		curGameMode.OnMiss(hitter, target);

		target.OnDodge();
	}

	//-----------------------------------------
	//	콤보 타임 초과 확인
	//-----------------------------------------
	public void ProcComboCheck()
	{
		if (0 == _comboHitCount) return;
		
		if (Time.time - _lastHitTime > Constants.instance._ComboHitCheckTime)
		{
			ResetComboHit();
		}
	}

	//-----------------------------------------
	//	다운자 카운트 
	//-----------------------------------------
	public void ProcCountDown(Athlete downer, float count, float startHP)
	{
		if (null == downer || null == Constants.instance) 
		{
			return;
		}

		AnimationCurve curve = Constants.instance._DownSystem._HealthCurve;

		downer.curHP = startHP * Mathf.Max(0.0f, curve.Evaluate(count / 10.0f));

		GUIEventHandler.instance.UpdateHealthGauge(downer);
	}

	//-----------------------------------------
	//	현재 Level/XP값 갱신
	//-----------------------------------------
	protected void UpdateLevelExp()
	{
		_curExp = SaveData.GetExp();
		_curLv = SaveData.GetLevel();
		Constants.instance.GetExpRange(_curLv, out _fromExp, out _toExp);
	}
	 
	//-----------------------------------------
	//	경험치 비율을 계산한다.
	//-----------------------------------------
	protected void UpdateExpRatio()
	{
		float	ratio	= 0.0f;

		if (_curLv < Constants.instance.maxLevel)
		{
			int		denion	= (_toExp - _fromExp);

			if (0 < denion)
			{
				ratio	= Mathf.Clamp01(((float)(_curExp - _fromExp) / (float)denion));
			}
		}

		_curExpRatio	= ratio;
	}

	//-----------------------------------------
	//	다음 상대 선택
	//-----------------------------------------
	public void SelectEnemy()
	{
		string	name = string.Empty;

		if (null != theAssociation.challenger)
		{
			name = theAssociation.challenger.name;
		}
		else
		{
			name = SaveData.GetLastSelectedBoxer();
		}

		int		index = theAssociation.GetRankingIndex(name);

		if (-1 != index)
		{
			SelectEnemy(index);
		}
	}

	//-----------------------------------------
	//	해당 인덱스의 상대를 선택
	//-----------------------------------------
	public void SelectEnemy(int index)
	{
		int	max = theAssociation.boxerCount;

		if (index < 0)
		{
			index = max-1;
		}
		else if (index >= max) 
		{
			index = 0;
		}
 
		string		name	= theAssociation.GetBoxerName(index);

		SelectEnemy(name);

		SaveData.SetLastSelectedBoxer(name);

		_curEnemyIndex = index;
	}

	//-----------------------------------------
	//	해당 이름의 상대를 선택
	//-----------------------------------------
	public void SelectEnemy(string name)
	{
		if (false == theAssociation.IsExist(name))
		{
			Debug.Log("can't find : " + name);
			return;
		} 
		   
		BoxerData	boxer	= theAssociation.GetBoxer(name);

		if (null == boxer)
		{
			Debug.Log("no boxer : " + name);
			return;
		}

		StatUpgradeInfo	itemEffect = boxer.upgrades.Clone();

		ShopData.ApplyItemEffect(itemEffect, boxer.items);
		  
		enemy.name		= name;
		enemy.displayName	= theAssociation.GetDisplayName(boxer);
		enemy.country		= boxer.attribute.country;

		enemy.ApplyLeagueLevel(null);

		enemy.SetStats(boxer.commonStats);
		enemy.SetStats(boxer.upgrades);
		enemy.SetStats(boxer.aiStats);
		enemy.SetSkills(boxer.attribute.skills);
		
		curGameMode.DressUp(enemy, boxer.items, boxer.faceFileName, false == boxer.unlocked);

		enemy.Reset(); // 강제 리셋이 여기 있다면 다른 곳에는 스테이트 리셋만 있어야 함

		curGameMode.OnSelectEnemy();
	}

	public void SelectEvnetLeagueEnemy(string name)
	{
		List<int> songItems= new List<int>();
		if (false == theAssociation.IsExist(name))
		{
			Debug.Log("can't find : " + name);
			return;
		} 
		BoxerData	boxer	= theAssociation.GetBoxer(name);
		if (null == boxer)
		{
			Debug.Log("no boxer : " + name);
			return;
		}

		foreach(EventLeagueNpcData datas in eventLeagueManager.CurrentLeague.LeagueDifficultData[eventLeagueManager.leagueLevel].NpcDatas)
		{
			if(datas.NpcDispName.Equals(eventLeagueManager.enemy.name))
			{
				songItems = datas.CostumeIDs;
				break;
			}
		}
		
		StatUpgradeInfo	itemEffect = boxer.upgrades.Clone();
		
		ShopData.ApplyItemEffect(itemEffect, songItems.ToArray());
		
		enemy.name		= name;
		enemy.displayName	= eventLeagueManager.enemy.name;
		enemy.country		= boxer.attribute.country;
		
		enemy.ApplyLeagueLevel(null);
		
		enemy.SetStats(boxer.commonStats);
		enemy.SetStats(boxer.upgrades);
		enemy.SetStats(boxer.aiStats);
		enemy.SetSkills(boxer.attribute.skills);
		
		curGameMode.DressUp(enemy, songItems.ToArray(), boxer.faceFileName, false == boxer.unlocked);
		
		enemy.Reset(); // 강제 리셋이 여기 있다면 다른 곳에는 스테이트 리셋만 있어야 함
		
		curGameMode.OnSelectEnemy();
	}


	public void SelectNextEnemy()
	{
		SelectEnemy(_curEnemyIndex + 1);
	}

	public void SelectPrevEnemy()
	{
		SelectEnemy(_curEnemyIndex - 1);
	}
	//-----------------------------------------
	//	시간을 표시한다
	//-----------------------------------------
	public void UpdateRoundTimeText(SpriteText mesh, float time)
	{
		curGameMode.UpdateRoundTimeText(mesh, time);
	}

	public void UpdateRoundTimeText(SpriteText mesh)
	{
		UpdateRoundTimeText(mesh, leftRoundTime);
	}

	public void UpdateRoundText(SpriteText mesh)
	{
		curGameMode.UpdateRoundText(mesh);
	}

	//-----------------------------------------
	//	상대가 다시 나타난다
	//-----------------------------------------
	public void RegenEnemy()
	{
		curGameMode.Regen();
	}

	//-----------------------------------------
	//	승리보상액을 계산한다.
	//-----------------------------------------
	public void CalcMatchRewardMoney(Athlete winner, eRewardType type, out int money, out int grade)
	{
		switch(type)
		{
		case eRewardType.OFFENSE:
			CalcMatchRewardMoneyOffense(winner, out money, out grade);
			break;
		case eRewardType.DEFENSE:
			CalcMatchRewardMoneyDefense(winner, out money, out grade);
			break;
		case eRewardType.BONUS:
			CalcMatchRewardMoneyBonus(winner, out money, out grade);
			break;
		default:
			money = 0;
			grade = 0;
			break;
		}
	}

	protected void CalcMatchRewardMoneyOffense(Athlete winner, out int money, out int grade)
	{
		Athlete		loser = GetOpponent(winner);

		float[]		chances = loser.damages;
		float		sumDamage = 0.0f;
		float		lowestDamage = chances[0];
		for (int i = 0; i < chances.Length; i++)
		{
			sumDamage += chances[i];
		}
		
		float		ratio = (sumDamage - lowestDamage) / sumDamage;
		ratio *= Mathf.Clamp01(0.3f + sumDamage / loser.maxHP);

		money = Mathf.Max(0, Mathf.RoundToInt((fightMoney * 0.25f) * ratio + (fightMoney * 0.25f)));

		float[] testPoints = { 0.9f, 0.7f, 0.5f, 0.3f };

		grade = testPoints.Length;

		for (int i = 0; i < testPoints.Length; i++)
		{
			if (ratio > testPoints[i])
			{
				grade = i;
				return;
			}
		}
	}

	protected void CalcMatchRewardMoneyDefense(Athlete winner, out int money, out int grade)
	{
		float		ratio	= winner.curHP / winner.maxHP;
		
		money = Mathf.Max(0, Mathf.RoundToInt((fightMoney * 0.25f) * ratio + (fightMoney * 0.25f)));

		float[] testPoints = { 0.9f, 0.7f, 0.5f, 0.3f };

		grade = testPoints.Length;

		for (int i = 0; i < testPoints.Length; i++)
		{
			if (ratio > testPoints[i])
			{
				grade = i;
				return;
			}
		}
	}

	protected void CalcMatchRewardMoneyBonus(Athlete winner, out int money, out int grade)
	{
		float		ratio = 0.0f;

		money = 0;

		if (_firstHitter == winner)
		{
			ratio	+= 0.05f;
			money	+= (int)(fightMoney * 0.05);
		}

		Athlete		loser = GetOpponent(winner);

		if (loser.CheckState(Athlete.StateID.DOWN))
		{
			ratio	+= 0.05f;
			money	+= (int)(fightMoney * 0.05);
		}

		if (winner.perfect)
		{
			ratio	+= 0.1f;
			money	+= (int)(fightMoney * 0.1);
		}

		if (_megaDown)
		{
			ratio	+= 0.1f;
			money	+= (int)(fightMoney * 0.1);
		}

		float[]		testPoints = { 0.3f, 0.25f, 0.15f, 0.1f };

		grade = testPoints.Length;

		for (int i = 0; i < testPoints.Length; i++)
		{
			if (ratio >= testPoints[i])
			{
				grade = i;
				return;
			}
		}
	}

	//-----------------------------------------
	//	공격 결과를 계산한다.
	//-----------------------------------------
	public NewAttackResult CalcAttackResult(Athlete hitter, Athlete target)
	{
		NewAttackResult		result = new NewAttackResult();
		AttackAttribute		attack = hitter.curAttack;
		Athlete.NewActionID	targetAction = target.curAction;

		result.attack	= attack;
		result.hitter	= hitter;
		result.target	= target;

		if (attack.IsMiss(targetAction))
		{
			result.result	= NewAttackResult.eResult.MISS;

			return result;
		}
 
		if (target.CheckState(Athlete.StateID.ATTACK))
		{
			result.result		= NewAttackResult.eResult.COUNTER;
			result.damageType	= DamageType.CRITICAL_DAMAGE;
			
			result.hit = attack.counter;
		}
		else if (target.CheckState(Athlete.StateID.MEGAPUNCH))
		{
			result.result		= NewAttackResult.eResult.COUNTER;
			result.damageType	= DamageType.CRITICAL_DAMAGE;

			result.hit = false;
		}
		else if (target.CheckState(Athlete.StateID.GUARD))
		{
			result.result	= NewAttackResult.eResult.GUARD; 
			
			result.hit = false == attack.blockable;
		}
		else
		{
			result.result	= NewAttackResult.eResult.HIT;
			
			result.hit = true;
		}

		if (false == target.superArmor)
		{
			GameEventHandler.CalcAttackDamage(ref result.damageDP, ref result.damageHP, hitter, target, result.result);
		}

		// 콤보성공
		if (result.success && hitter == _lastHitter && hitter.GetHitTime() - _lastHitTime < Constants.instance._ComboHitCheckTime)
		{
			result.combo = true;
			result.damageType = DamageType.COMBO_DAMAGE;
		}

		return result;
	}

	//-----------------------------------------
	//	체력을 소비한다.
	//-----------------------------------------
	public void ConsumeCondition()
	{
		float		damageRatio = 1.0f - player.curHP/player.maxHP;

		int			value = GameEventHandler.CalcLeagueConsumeCondition(damageRatio);

		int			cond = SaveData.GetCondition();

		cond = Mathf.Max(0, cond - value);

		SaveData.SetCondition(cond);
	}
	//-----------------------------------------
	//	비용에 따른 체력을 회복한다.
	//-----------------------------------------
	public void CureCondition()
	{
		int			cost;
		
		if(instance.curGameMode.modeID == GameModeID.EVENT_MANAGE)
		{
			cost = eventLeagueManager.cureFee;
		}else
		{
			cost = leagueManager.cureFee;
		}
		
		
		int			coin = SaveData.GetCoin();
		int			cure = Constants.instance.cureValue;
		int			cond = SaveData.GetCondition();

		if (100 == cond)
		{
			GUIEventHandler.instance.OnWorldSeriesCureResult(StringTable.StringId.WorldSeries_CureFull);
			return;
		}

		if (cost > coin)
		{
			GUIEventHandler.instance.OnWorldSeriesCureResult(StringTable.StringId.WorldSeries_CureNoMoney);
			return;
		}

		coin -= cost;
		cond = Mathf.Min(100, cond + cure);

		SaveData.SetCoin(coin);
		SaveData.SetCondition(cond);  
		SaveData.SetCureCount(SaveData.GetCureCount() + 1);

		GUIEventHandler.instance.EndPopup();

		if (null != UIPanelManager.instance && null != UIPanelManager.instance.CurrentPanel)
		{
			UIPanelBase	panel	= UIPanelManager.instance.CurrentPanel;

			PlayerConditionUpdater[] updater = (null != panel.gameObject) ? panel.gameObject.GetComponentsInChildren<PlayerConditionUpdater>() : null;
			if (null != updater)
			{
				foreach (PlayerConditionUpdater update in updater)
				{
					update.Refresh(true);
				}
			}
		}

		player.Exhaust();

		achievementManager.OnCureBoxer();
		GUIEventHandler.instance.PopupAchievementComplete();
	}

	public void OnOutOfMemory()
	{
		ResourceManager.UnloadAll();
		Resources.UnloadUnusedAssets();
	}

	//-----------------------------------------
	//	Message
	//-----------------------------------------
	public void OnApplicationPause(bool pause)
	{
		if (!curGameMode.pausable || !isPlaying)
		{
			return;
		}

		if (pause)
		{
			GUIEventHandler.instance.OnBackButton();
		}
	}

	public bool IsShowCommandNotice(Athlete hitter)
	{
		if (false == CheckGameState(GameStateID.FIGHTING))
		{
			return false;
		}

		return IsPlayer(hitter);
	}

	public void CameraEvent(string name)
	{
		if (null == cameraFSM)
		{
			return;
		}

		cameraFSM.Fsm.Event(name);
	}

	public void GotoMainMenu()
	{
		Pause(false);

		if (isPlaying)
		{
			QuitGame();
		}

		ChangeToMenuMode();
	}

	public void ChangeMode(GameModeID mode, string panelName)
	{
		FsmEvent("menu");

		_changeMode = mode;
		_changePanel = panelName;
	}

	public void ChangeMode(GameModeID mode)
	{
		ChangeMode(mode, string.Empty);
	}

	public void ChangeToMenuMode()
	{
		CameraEvent("CameraWorkEnd");
		ChangeMode(GameModeID.MENU, "Panel_Main_Village");
	}

	public void ChangeToAwardMode()
	{
		ChangeMode(GameModeID.AWARD);
	}

	public void ChangeToEventAwardMode()
	{
		ChangeMode(GameModeID.AWARD);
	}

	public void ChangeToLeagueMode()
	{
		ChangeMode(GameModeID.CAREER_MANAGE);
	}
	public void ChangeToEventLeagueMode()
	{
		ChangeMode(GameModeID.EVENT_MANAGE);
	}

	public void ChangeToGravesMode()
	{
		ChangeMode(GameModeID.PUB_MODE);
	}


	public void OnMenuFadeIn()
	{
		if (curGameMode.modeID != _changeMode)
		{
			SelectMode(_changeMode);
		}

		if (false == string.IsNullOrEmpty(_changePanel))
		{
			UIPanelManager.instance.BringIn(_changePanel);
		}    

		if (typeof(GachaMode) == _curGameMode.GetType())
		{
			_curGameMode.Invoke("OnMenuFadeIn", 0.0f);
		}
	}

	public void OnMenuFadeInEnd()
	{
		if ("Panel_Main_Village" != _changePanel)
		{
			_changePanel = string.Empty;
			return;
		}
		_changePanel = string.Empty;
		GUIEventHandler.instance.UnloadRuntimePanels();
		
		if (15 < ResourceManager.numModel + ResourceManager.numTexture)
		{
			OnOutOfMemory();
		}

		if (typeof(GachaMode) == _curGameMode.GetType())
		{
			_curGameMode.Invoke("OnMenuFadeInEnd", 0.0f);
		}	
	}

	public void ShowHideUI()
	{
		curGameMode.ShowHideUI();
	}

	public void OnCornerEnd()
	{
		curGameMode.OnCornerEnd();
	}

	public void OnMainTitleEnd()
	{
		RalratiaHelper.ShowNewsBanner(false);
		GUIEventHandler.instance.BringInMenuPanel();
	}

	public static bool IsAvailableNameFormat(string name)
	{
		// ASCII 숫자/영문만 허용
		
		foreach (char c in name) 
		{
			if (false == char.IsLetterOrDigit(c) || 127 < c)
			{
				return false;
			}
		}
		
		return true;
	}

	public static bool IsDisplayableFormat(string str)
	{
		// 숫자/문자만 허용

		foreach (char c in str)
		{
			if (false == char.IsLetterOrDigit(c))
			{
				return false;
			}
		}

		return true;
	}

	public void RegisterPlayerName(string name)
	{
		name = name.ToLower();

		if ( false == IsAvailableNameFormat(name) )
		{
			GUIEventHandler.instance.OnRegisterInvalidFormatName();
			
			return;
		}
		
		if (name.Length < Constants.ID_MIN)
		{
			GUIEventHandler.instance.OnRegisterNameTooShort();
			
			return;
		}
		
		if (name.Length > Constants.ID_MAX)
		{
			GUIEventHandler.instance.OnRegisterNameTooLong();
			
			return; 
		}   
       
		SaveData.SetPlayerName(name); 
		
		instance.player.name = name;
		
		GUIEventHandler.instance.BringInPlayerCountrySelectPanel();
	}

	public void RegisterPlayerCountry(string country)
	{
		SaveData.SetPlayerCountry(country);
		instance.player.country = country;

		if (GameCenterHelper.isGameCenterAvailable)
			GUIEventHandler.instance.PopupEnableGameCenter(true);
		else
			GUIEventHandler.instance.PopupPlayerRegisterSuccess();
	}

	public void OnAttackEnd(Athlete hitter)
	{
		GameState		gameState = (stateMachine.CurState as GameState);

		gameState.OnAttackEnd(hitter);
	}

	public void OnDown(Athlete target)
	{
		curGameMode.OnDown(target);
	}

	public void OnRage(Athlete target)
	{
		curGameMode.OnRage(target);
	}

	public void OnKnockOut(Athlete loser)
	{
		loser.ProcDownDamage();

		eventHandler.OnKnockOut(loser);
	}

	// FSM 이용 Simple Methods Area

	/// <summary>
	/// FightingState 로 변경한다.
	/// </summary>
	public void StateToFight()
	{
		stateMachine.Input((int)GameStateID.FIGHTING);
	}

	/// <summary>
	/// 해당 선수를 메가펀치 준비 상태로 한다.
	/// </summary>
	public void StateToMegaReady(Athlete boxer)
	{
		MegaReadyState		megaState = stateMachine.GetState((int)GameStateID.MEGA_READY) as MegaReadyState;
		megaState.hitter = boxer;
		StateInput(GameStateID.MEGA_READY);
	}

	/// <summary>
	/// FSM에 Event를 보낸다
	/// </summary>
	/// <param name="name">Event Name</param>
	public void FsmEvent(string name)
	{
		if (null == fsm)
		{
			return;
		}

		fsm.Fsm.Event(name);
	}
}
