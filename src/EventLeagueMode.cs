/*
 * Runs a single event-league match against the opponent held by the event league manager, and is
 * playable only in the paid app. OnSelected loads the opponent and match info, OnSelectEnemy shows
 * the mission and applies the league level, and OnGameStart prepares the VS panel, resets the
 * round and sends the FSM its match event. Win, loss and quit each report to the event league
 * manager, consume condition and update the event losing streak; win and loss also save the record
 * and show results. MatchReward fills the per-type arrays that GetRewardValue, GetRewardGrade and
 * IsBoosted later read, and OnResultNext leads either to the award mode or back to the league hub.
 */
using UnityEngine;
using Maldives;

// 이벤트 리그 전 매치 UI 변형
public class EventLeagueMode : GameMode {
	
	/// <summary>
	/// _rewardMoney, _rewardGrade and _boostedMoney are indexed by eRewardType values 0 to 3 and
	/// filled by MatchReward; _boosted is indexed by the eBoosterType value.
	/// </summary>
	protected int[]	_rewardMoney = new int[4];
	protected int[]	_rewardGrade = new int[4];
	protected int[] _boostedMoney = new int[4];
	protected bool[] _boosted = new bool[3];
	
	public EventLeagueMode(){
		_modeID = GameModeID.EVENT_LEAGUE;		
	}
	public override bool pausable { get { return true; } }
	public override bool reportGameResult { get { return true; } }
	public override bool hasRound { get { return true; } }
	/// <summary>
	/// Round length is the fight time from the shared state time table.
	/// </summary>
	public override float roundTime { get { return Constants.instance.gameStateTimeTable.fightTime; } }
	
	public override bool IsNeedAI() { return true; }
	public override bool IsPlayable ()
	{
		return SaveData.IsPaidApp();
	}
	
	public override void ShowHideUI() {
		GUIEventHandler.instance.BringInVsPanel();
		base.ShowHideUI();
	}
	
		
	public override void OnGameStart() {
		enabled = true;
		
		ShowHideUI();
		GameManager.instance.player.Reset();
		GameManager.instance.player.SetCondition( SaveData.GetCondition() );
		
		GUIEventHandler.instance.BringInVsPanel();
		GUIEventHandler.instance.SetInGameVsName( GameManager.instance.player.name, GameManager.instance.enemy.displayName );
		
		GUIEventHandler.SetFlagCountry( GUIEventHandler.instance._InGameVS.flag1P , GameManager.instance.player.country  );
		GUIEventHandler.SetFlagCountry( GUIEventHandler.instance._InGameVS.flag2P , GameManager.instance.enemy.country );
			
		GUIEventHandler.instance._InGameVS.Reset();
		MatchMissionInfo mission = GameManager.instance.matchMission.currentMission;
		if( mission != null ) {
			string missionName = string.Empty;
			// The localized name is used only when the mission has a non-default string id and the
			// lookup returns a non-empty string; otherwise the mission's raw name is used, and the
			// result is inserted into the InGame_MissionName format string.
			if( default(StringTable.StringId) != mission.nameID ) {
				missionName = StringTable.instance.GetItem(mission.nameID);
			}
			if( missionName.Length == 0 ) {
				missionName = mission.name; 
			}
			string suffix = StringTable.instance.GetItem(StringTable.StringId.InGame_MissionName);
			GUIEventHandler.instance._InGameVS.SetMission( string.Format(suffix, missionName )); 
		}		
			
		GUIEventHandler.instance.UpdateHealthGauge( GameManager.instance.player );
			
		GameManager.instance.ResetRound();
		GameManager.instance.StateInputForce(GameManager.GameStateID.ROUND);
		GameManager.instance.FsmEvent("match");
		GameManager.instance.matchMission.OnGameStart();
		PlayBgm();
		// The analytics id is the difficulty id of the current league at the manager's leagueLevel
		// index, sent together with the opponent's NPC id.
		string eventleagueID = GameManager.eventLeagueManager.CurrentLeague.LeagueDifficultData[GameManager.eventLeagueManager.leagueLevel].DIffID;
		FlurryHelper.OnEventLeaguePlay(eventleagueID, GameManager.eventLeagueManager.enemy.NpcID);
	}
	
	public override void OnGameWin() {
		enabled = false;
		Athlete player = GameManager.instance.player;
		// KO is judged for the player and passed to the league manager with the win flag.
		bool byKO = GameManager.instance.DidWinByKO( player );

		// record
		GameManager.instance.player.record.SaveMatchRecord();
		GameManager.instance.matchMission.OnGameOver();
		GameManager.instance.ConsumeCondition();
		GameManager.eventLeagueManager.OnGameOver( true, byKO );
		
		// 매치 이벤트 전용 시즌용 연속 패배. 승리하면 0으로 초기화 한다.
		SaveData.SetEventLeagueLosingStreaks(0);
		
        // RandomSelect comes after ShowGameResult, so the result step still sees the mission of
        // the match just played.
        SaveMatchResult(true);
		ShowGameResult();
		GameManager.instance.matchMission.RandomSelect();
		GUIEventHandler.instance._InGameVS.Reset(); 
		GameManager.instance.achievementManager.OnGameOver();

	}
	/// <summary>
	/// Loss path: the same steps as OnGameWin, except that the manager is told false and the event
	/// losing streak grows by one instead of being reset.
	/// </summary>
	public override void OnGameOver() {
		enabled = false;
		
		Athlete player = GameManager.instance.player;
		bool byKO = GameManager.instance.DidWinByKO( player );
		
		// record
		GameManager.instance.player.record.SaveMatchRecord();
		GameManager.instance.matchMission.OnGameOver();
		GameManager.instance.ConsumeCondition();
		GameManager.eventLeagueManager.OnGameOver( false, byKO );
		
		// 매치 이벤트 전용 시즌용 연속 패배. 패배하면 +1
		SaveData.SetEventLeagueLosingStreaks(SaveData.GetEventLeagueLosingStreaks() + 1);
		
        SaveMatchResult(false);
		ShowGameResult();
		GameManager.instance.matchMission.RandomSelect();
		GUIEventHandler.instance._InGameVS.Reset();
		GameManager.instance.achievementManager.OnGameOver();
	}
	public override void OnGameQuit() {
		// This leave count is the one shown against EventLeagueManager.maxLeaveCount in the
		// back-button warning.
		SaveData.SetEventMatchLeaveCount( SaveData.GetEventMatchLeaveCount() + 1 );
		GameManager.instance.matchMission.OnGameOver();
		GameManager.instance.ConsumeCondition();
		// A quit is reported as a loss that was not by KO; no match record or result screen is
		// produced, and it earns nothing.
		System.Array.Clear( _rewardMoney, 0, _rewardMoney.Length );
		GameManager.eventLeagueManager.OnGameOver( false, false );
		
		// 매치 이벤트 전용 시즌용 연속 패배. 패배하면 +1
		SaveData.SetEventLeagueLosingStreaks(SaveData.GetEventLeagueLosingStreaks() + 1);
		GameManager.instance.matchMission.RandomSelect();		
	}
	
	/// <summary>
	/// With a current mission, one extra prefab is queued after the base ones: missionComplete if
	/// the mission was completed, otherwise missionFail. Without a mission, only the base prefabs
	/// are used.
	/// </summary>
	protected override void ResetResultPrefabs() {
		base.ResetResultPrefabs();
		MatchMission inst = GameManager.instance.matchMission;
		if( inst.currentMission == null ) return;
		FightResultUI ui = GUIEventHandler.instance.fightResult;
		GameObject toEnqueue = (inst.complete)?ui.missionComplete:ui.missionFail;
		EnqueueResultPrefab(toEnqueue);
	}
	
	public override void ShowHideRetryButton (UIButton btn, bool hide) {
		// The hide argument is ignored, so the retry button is always hidden in this mode.
		base.ShowHideRetryButton( btn, true );
	}
	
	public override void OnResultNext(){
		base.OnResultNext();
		GUIEventHandler.instance.EndPopup();
		
		// 앤딩
		if(GameManager.eventLeagueManager.isAwarding)
		{
			GameManager.instance.SelectMode(GameModeID.EVENT_AWARD);
			GameManager.eventLeagueManager.RefreshTerm();
		}
		else
		{
			GameManager.instance.SelectMode( GameModeID.EVENT_MANAGE ); // EventLeagueManageMode
			UIPanel worldSeries = GUIEventHandler.instance.fightResultNext.worldSeries;
			UIPanelManager.instance.BringIn( worldSeries ); 
			((UIRankingPanel)worldSeries).UpdateRanking();
		}
	}
	public override void OnLeaveMode() {
		// Leaving while a match is still running ends that match first.
		if(GameManager.instance.isPlaying)
		{
			GameManager.instance.EndGame();
		}
		AudienceManager.instance.StopFlashes();
	}
	/// <summary>
	/// Each of the 4 reward types is first priced without any bonus and summed. Example: base
	/// rewards 100, 50, 30 and 20 give a total of 200; with no coin charges left, boostedTotal is
	/// also 200.
	/// </summary>
	public override void MatchReward () {									
		GameManager inst = GameManager.instance;
		Athlete player = inst.player;
		int rewardLength = 4;
		int total = 0, boostedTotal = 0;
		
		eBoosterType boosterType = eBoosterType.COIN;
		int remain = SaveData.GetBoostCount( boosterType );
		// The COIN flag is taken from the count before a charge is spent, so the last remaining
		// charge still shows as boosted.
		_boosted[(int)boosterType] = (remain > 0);
		
		// 보너스 없는 값 계산
		for( int i=0; i<rewardLength; ++i ) {
			GameManager.instance.CalcMatchRewardMoney( player, (eRewardType)i, out _rewardMoney[i], out _rewardGrade[i] );
			total += _rewardMoney[i];
		}
				
		// 보너스 사용
		if( remain > 0 ) {
			for( int i=0; i<rewardLength; ++i ) {
				_boostedMoney[i] = GameEventHandler.CalcBoostValue( boosterType, _rewardMoney[i] );
				boostedTotal += _boostedMoney[i];
			}		
			SaveData.SetBoostCount( boosterType, remain - 1 );
		}
		else {
			for( int i=0; i<rewardLength; ++i ) {
				_boostedMoney[i] = _rewardMoney[i];
			}		
			boostedTotal = total;
		}
		
		// 경험치 보너스 적용도 함께 체크 한다.
		boosterType = eBoosterType.XP;
		_boosted[(int)boosterType] = ( SaveData.GetBoostCount(boosterType)>0 );
		
		// XP comes from the unboosted coin total, is passed through the XP booster and is then
		// adjusted by the level and XP held before the match. The boosted coin total and this XP
		// go to OnMatchReward after CheckBoostRunOut.
		int reward_xp = GameEventHandler.ApplyBooster( eBoosterType.XP, total );
		reward_xp = GameEventHandler.CalcRewardXp( inst.prevLV, inst.prevXP, reward_xp );
		
		CheckBoostRunOut();
		inst.OnMatchReward( boostedTotal, reward_xp );
	}

	// override 기반 타입 관련 멤버들
    #region [+] :< override 기반 타입 관련 멤버들 />
	
	public override void OnBackButton () {
		// During play, a yes/no box warns with the maximum and current leave counts: yes goes to
		// the main menu and no resumes. The game is paused while the box is open.
		if(GameManager.instance.isPlaying) {
			string body = StringTable.instance.GetItem( StringTable.StringId.Common_LeaveWarning );
			string format = string.Format( body, EventLeagueManager.maxLeaveCount, 
				SaveData.GetEventMatchLeaveCount() );
			
			UIMessageBox.instance.Begin( 
				new UIMessageBox.Func1( GUIEventHandler.instance.GotoMainMenu),
				new UIMessageBox.Func1( GUIEventHandler.instance.ResumeGame), 
				string.Empty, 
				format, 
				UIMessageBox.MessageType.YESNO
			);
			GameManager.instance.Pause( true );
		}
		else {
			GUIEventHandler.instance.GotoMainMenu();
		}
	}
	
	public override int GetRewardValue (eRewardType type, bool boost) {
		// Reads the arrays filled by the last MatchReward; boost picks the boosted amount over the
		// base amount.
		return ( boost )? _boostedMoney[(int)type] : _rewardMoney[(int)type];
	}
	public override bool IsBoosted (eBoosterType type ) {
		return _boosted[(int)type];
	}
	public override int GetRewardGrade (eRewardType type) {
		return _rewardGrade[(int)type];
	}
	
	public override void OnSelected () {		
		UIPanelManager.instance.BringIn( "Panel_Main_Play_Career_NextMatch" );
		GameManager.instance.player.SetCondition( SaveData.GetCondition() );
		
		// The opponent is chosen by the AI name of the league manager's current enemy, then shown
		// facing the player.
		string opponent = GameManager.eventLeagueManager.enemy.EventLeagueAI;
		
		GameManager.instance.SelectEvnetLeagueEnemy( opponent );
		GameManager.instance.enemy.Show(true);
		GameManager.instance.LookAtEachOther(true);
		
		MatchInfoUI ui = GUIEventHandler.instance.matchCareer;
		Athlete player = GameManager.instance.player;
		Athlete enemy = GameManager.instance.enemy;
		ui.boxer1P.UpdateInfo( player );
		ui.boxer2P.UpdateInfo( enemy );
	
		GameManager.eventHandler.OnGameSelect();
		
		// Fight money is copied from the league manager before the player is exhausted.
		GameManager.instance.fightMoney = GameManager.eventLeagueManager.fightMoney;
		GameManager.instance.player.Exhaust();
	}
	public override void OnSelectEnemy () {
		MatchInfoUI ui = GUIEventHandler.instance.matchCareer;
		string strMisson = string.Empty;
		
		MatchMission matchMission = GameManager.instance.matchMission;
		// Every text in missionDesc receives the same mission description.
		if( ui.missionDesc != null ) {
			strMisson = matchMission.GetCurrentMissionDesc();
			foreach( SpriteText text in ui.missionDesc ) {
				text.Text = strMisson;
			}
		}
		
		if( null != ui.missionSign ) {
			bool hasMission = (matchMission.currentMission != null)?true:false;
			// The sign is switched off before being set to hasMission, so it is reactivated from
			// scratch when a mission exists; the animator then plays Show or Hide.
			ui.missionSign.gameObject.SetActiveRecursively( false );
			ui.missionSign.gameObject.SetActiveRecursively( hasMission );
			ui.missionSign.SetCurAnimator( hasMission?"Show":"Hide" );
		}
		
		GameManager.instance.enemy.ApplyLeagueLevel(GameManager.eventLeagueManager.levelData);
	}
	public override void TryToHit (Athlete hitter) {
		GameManager.instance.TryToHit(hitter);
	}
	public override void OnAttackBegin (Athlete hitter) {
		hitter.OnAttack();
		
		// The opponent is cast to Athlete, and its notification and the look-at run only when that
		// cast yields an object.
		Athlete target = GameManager.instance.GetOpponent(hitter) as Athlete;
		if( target ) {
			target.OnTargetAttack();
			if(hitter.activeLookAt) hitter.LookAt(target.TM.position);
		}
		GameManager.eventHandler.OnTryHit( hitter );
	}
	
	public override void OnHit (Athlete hitter, Athlete target, NewAttackResult result) {
		GameManager.eventHandler.OnHit( hitter, target, result );
		// Crowd cheering follows the hit event so both react to the same result.
		Cheer(hitter, target, result);
	}
	public override void OnMiss (Athlete hitter, Athlete target) {
		base.OnMiss (hitter, target);
		Cheer(hitter, target);
	}
	
	#endregion
}
