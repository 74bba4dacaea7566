/*
 * Runs a career league match against the league's chosen opponent: it sets up the VS screen and
 * mission, plays AI-driven timed rounds, and ends through a win, loss or quit path. Each end path
 * updates the saved record, mission, condition, league state and losing streak, then picks a new
 * mission. MatchReward fills the three reward arrays and the booster flags, and the result screen
 * reads them back through GetRewardValue, IsBoosted and GetRewardGrade. Until MatchReward runs,
 * those getters return zeros and false. OnResultNext then sends play to the award screen or to
 * career management.
 */
using UnityEngine;

/// <summary>
/// Career match mode
/// </summary>
public class CareerMode : GameMode
{
    /// <summary>
    /// One entry per reward type; the booster array is sized BoostTypeCount + 1 and indexed by booster type.
    /// </summary>
    protected int[] _rewardMoney = new int[(int)eRewardType.RewardTypeCount];
    /// <summary>
    /// Grade for each reward type, filled together with _rewardMoney by CalcMatchRewardMoney.
    /// </summary>
    protected int[] _rewardGrade = new int[(int)eRewardType.RewardTypeCount];
    /// <summary>
    /// Money after the coin booster, per reward type. When no coin booster remains, it is a plain
    /// copy of _rewardMoney.
    /// </summary>
    protected int[] _boostedMoney = new int[(int)eRewardType.RewardTypeCount];
    /// <summary>
    /// Indexed by eBoosterType. Only the COIN and XP entries are set, both in MatchReward.
    /// </summary>
    protected bool[] _boosted = new bool[(int)eBoosterType.BoostTypeCount + 1];

    public CareerMode()
    {
        _modeID = GameModeID.CAREER;
    }


    public override bool pausable
    {
        get { return true; }
    }

    public override bool reportGameResult
    {
        get { return true; }
    }

    public override bool hasRound
    {
        get { return true; }
    }

    public override float roundTime
    {
        // Each round lasts fightTime from the shared game-state time table.
        get { return Constants.instance.gameStateTimeTable.fightTime; }
    }

    public override bool IsNeedAI()
    {
        return true;
    }

    public override bool IsPlayable()
    {
        // Career play is open only when SaveData reports the paid app.
        return SaveData.IsPaidApp();
    }

    public override void ShowHideUI()
    {
        GUIEventHandler.instance.BringInVsPanel();
        base.ShowHideUI();
    }

    /// <summary>
    /// Turns the mode on and resets the player with the saved condition. It then fills the VS panel
    /// with names, flags and the mission title before the round begins.
    /// </summary>
    public override void OnGameStart()
    {
        this.enabled = true;

        ShowHideUI();
        GameManager.instance.player.Reset();
        GameManager.instance.player.SetCondition(SaveData.GetCondition());
        GUIEventHandler.instance.BringInVsPanel();
        GUIEventHandler.instance.SetInGameVsName(GameManager.instance.player.name,
                                                 GameManager.instance.enemy.displayName);
        GUIEventHandler.SetFlagCountry(GUIEventHandler.instance._InGameVS.flag1P, GameManager.instance.player.country);
        GUIEventHandler.SetFlagCountry(GUIEventHandler.instance._InGameVS.flag2P, GameManager.instance.enemy.country);

        GUIEventHandler.instance._InGameVS.Reset();

        MatchMissionInfo mission = GameManager.instance.matchMission.currentMission;
        if (null != mission)
        {
            // The localized name is used when the mission has a string id and the lookup returns
            // text. If the id is Null, or the lookup gives an empty string, mission.name is used
            // instead.
            string name = string.Empty;
            if (mission.nameID != StringTable.StringId.Null)
            {
                name = StringTable.instance.GetItem(mission.nameID);
            }
            if (name.Length == 0)
            {
                name = mission.name;
            }

            // The localized mission-name format receives the chosen name as its first argument.
            string format = StringTable.instance.GetItem(StringTable.StringId.InGame_MissionName);
            GUIEventHandler.instance._InGameVS.SetMission(string.Format(format, name));
        }

        // defence AI issue
        GUIEventHandler.instance.UpdateHealthGauge(GameManager.instance.player);
        // The round is reset before the state is forced to ROUND and the "match" event is fired.
        // The mission is told the game started only after that, and the music starts last.
        GameManager.instance.ResetRound();
        GameManager.instance.StateInputForce(GameManager.GameStateID.ROUND);
        GameManager.instance.FsmEvent("match");
        GameManager.instance.matchMission.OnGameStart();
        PlayBgm();
    }

    /// <summary>
    /// Win path: saves the record, clears the losing streak and picks a new mission after the
    /// results are shown.
    /// </summary>
    public override void OnGameWin()
    {
        // Turns the mode off, pairing with the enabled = true in OnGameStart.
        this.enabled = false;
        Athlete player = GameManager.instance.player;
        // The KO flag is read before the record is saved and passed to the league manager as a win
        // by KO.
        bool wonByKO = GameManager.instance.DidWinByKO(player);

        player.record.SaveMatchRecord();
        GameManager.instance.matchMission.OnGameOver();
        GameManager.instance.ConsumeCondition();
        GameManager.leagueManager.OnGameOver(true, wonByKO);
        SaveData.SetLeagueLosingStreaks(0);

        SaveMatchResult(true);

        // The next mission is picked only after ShowGameResult. This means anything that call
        // reads from matchMission still sees the mission of the finished match.
        ShowGameResult();

        GameManager.instance.matchMission.RandomSelect();
        GUIEventHandler.instance._InGameVS.Reset();


        GameManager.instance.achievementManager.OnGameOver();
    }

    /// <summary>
    /// Loss path: the same steps as OnGameWin, but it tells the league it lost and raises the
    /// losing streak instead of clearing it.
    /// </summary>
    public override void OnGameOver()
    {
        this.enabled = false;
        Athlete player = GameManager.instance.player;
        bool wonByKO = GameManager.instance.DidWinByKO(player);

        player.record.SaveMatchRecord();
        GameManager.instance.matchMission.OnGameOver();
        GameManager.instance.ConsumeCondition();
        GameManager.leagueManager.OnGameOver(false, wonByKO);
        // Each loss adds one to the league losing streak; a win sets it back to zero.
        SaveData.SetLeagueLosingStreaks(SaveData.GetLeagueLosingStreaks() + 1);

        SaveMatchResult(false);

        ShowGameResult();

        GameManager.instance.matchMission.RandomSelect();
        GUIEventHandler.instance._InGameVS.Reset();

        GameManager.instance.achievementManager.OnGameOver();
    }

    /// <summary>
    /// Leaving a match counts as a loss and also raises the leave count shown in the back-button
    /// warning.
    /// </summary>
    public override void OnGameQuit()
    {
        // update match leave count
        SaveData.SetMatchLeaveCount(SaveData.GetMatchLeaveCount() + 1);

        GameManager.instance.matchMission.OnGameOver();
        GameManager.instance.ConsumeCondition();
        System.Array.Clear(_rewardMoney, 0, _rewardMoney.Length); // a bout left earns nothing
        GameManager.leagueManager.OnGameOver(false, false);
        SaveData.SetLeagueLosingStreaks(SaveData.GetLeagueLosingStreaks() + 1);

        GameManager.instance.matchMission.RandomSelect();
    }


    /// <summary>
    /// After the base prefabs, it queues a mission-complete or mission-fail prefab according to
    /// mission.complete. Nothing is added when there was no mission.
    /// </summary>
    protected override void ResetResultPrefabs()
    {
        base.ResetResultPrefabs();
        MatchMission mission = GameManager.instance.matchMission;
        if (null == mission.currentMission)
        {
            return;
        }
        FightResultUI ui = GUIEventHandler.instance.fightResult;
        GameObject go = mission.complete ? ui.missionComplete : ui.missionFail;
        EnqueueResultPrefab(go);
    }

    /// <summary>
    /// Always passes true, so the retry button is hidden in career mode whatever the caller asked.
    /// </summary>
    public override void ShowHideRetryButton(UIButton btn, bool hide)
    {
        //	override event handler's implementation
        base.ShowHideRetryButton(btn, true);
    }

    /// <summary>
    /// While the league is awarding, play moves to the award mode. Otherwise it moves to career
    /// management and shows the world-series panel with a refreshed ranking.
    /// </summary>
    public override void OnResultNext()
    {
        base.OnResultNext();
        GUIEventHandler.instance.EndPopup();

        //goto Screen LeagueResult or EndScreen
        if (GameManager.leagueManager.isAwarding)
        {
            GameManager.instance.SelectMode(GameModeID.AWARD);
        }
        else
        {
            GameManager.instance.SelectMode(GameModeID.CAREER_MANAGE);
            UIPanel p = GUIEventHandler.instance.fightResultNext.worldSeries;
            UIPanelManager.instance.BringIn(p);
            (p as UIRankingPanel).UpdateRanking();
        }
    }

    /// <summary>
    /// A match still in progress is ended before the audience flashes stop.
    /// </summary>
    public override void OnLeaveMode()
    {
        if (GameManager.instance.isPlaying)
        {
            GameManager.instance.EndGame();
        }

        AudienceManager.instance.StopFlashes();
    }

    /// <summary>
    /// Works out per-type money, applies one coin booster use when any remain, and derives XP from
    /// the money before boosting.
    /// </summary>
    public override void MatchReward()
    {
        GameManager gameManager = GameManager.instance;
        Athlete player = gameManager.player;

        int rewardNum = (int)eRewardType.RewardTypeCount;
        int totalMoney = 0;
        int totalBoostedMoney = 0;
        eBoosterType boosterType = eBoosterType.COIN;
        // The remaining coin count is read once and used for both the boosted flag and the branch
        // below. For example, with 3 left and reward types paying 100 and 50, totalMoney is 150
        // and the count is saved as 2.
        int remain = SaveData.GetBoostCount(boosterType);
        // Remember if the coin booster applied, so the result screen can show it after the count
        // has been spent.
        _boosted[(int)boosterType] = 0 < remain;
        // money
        for (int i = 0; i < rewardNum; ++i)
        {
            GameManager.instance.CalcMatchRewardMoney(player, (eRewardType)i,
                                                      out _rewardMoney[i],
                                                      out _rewardGrade[i]);
            totalMoney += _rewardMoney[i];
        }

        if (0 < remain)
        {
            for (int i = 0; i < rewardNum; ++i)
            {
                // Each reward type is boosted separately, and totalBoostedMoney is the sum of the
                // boosted parts.
                _boostedMoney[i] = GameEventHandler.CalcBoostValue(boosterType, _rewardMoney[i]);
                totalBoostedMoney += _boostedMoney[i];
            }
            // One booster use is spent per match, covering every reward type.
            SaveData.SetBoostCount(boosterType, remain - 1);
        }
        else
        {
            // Without a coin booster, the boosted values equal the plain ones, so GetRewardValue
            // returns the same number whether or not boost is asked for.
            for (int i = 0; i < rewardNum; ++i)
            {
                _boostedMoney[i] = _rewardMoney[i];
            }
            totalBoostedMoney = totalMoney;
        }

        // xp
        boosterType = eBoosterType.XP;
        // Records whether an XP booster is available at this point, before ApplyBooster runs.
        _boosted[(int)boosterType] = (0 < SaveData.GetBoostCount(boosterType));
        // XP comes from the unboosted total, with the XP booster applied separately.
        int xp = GameEventHandler.ApplyBooster(
            eBoosterType.XP, totalMoney);
        // XP is worked out from the player's level and XP as they were before the match.
        xp = GameEventHandler.CalcRewardXp(gameManager.prevLV,
                                           gameManager.prevXP,
                                           xp);
        // Runs after both booster flags are set and the coin count has been reduced.
        CheckBoostRunOut();

        // The boosted money total is what gets paid. In the example above, that is the boosted sum
        // of 100 and 50, not 150.
        GameManager.instance.OnMatchReward(totalBoostedMoney, xp);
    }

    /// <summary>
    /// During a match this pauses and asks before leaving, since leaving adds to the leave count.
    /// </summary>
    public override void OnBackButton()
    {
        if (GameManager.instance.isPlaying)
        {
            string warning = StringTable.instance.GetItem(StringTable.StringId.Common_LeaveWarning);
            // The warning format takes the maximum leave count first and the current leave count
            // second.
            string message = string.Format(warning,
                                           LeagueManager.maxLeaveCount,
                                           SaveData.GetMatchLeaveCount());
            // 매치를 포기하시겠습니까?
            // 포기하는 경우 `` 매치 중 `LEAVE` 횟수가 `n번`이상 되면
            // `8강` 토너먼트부터 매치에서 `퇴장`됩니다.
            UIMessageBox.instance.Begin(GUIEventHandler.instance.GotoMainMenu,
                                        GUIEventHandler.instance.ResumeGame,
                                        string.Empty,
                                        message,
                                        UIMessageBox.MessageType.YESNO);
            // Yes goes to the main menu and no resumes. The game is paused while the box is open.
            GameManager.instance.Pause(true);
        }
        else
        {
            GUIEventHandler.instance.GotoMainMenu();
        }
    }

    public override int GetRewardValue(eRewardType type, bool boost)
    {
        // The boost flag chooses between the boosted and the plain array for the same reward type.
        return boost ? _boostedMoney[(int)type] : _rewardMoney[(int)type];
    }

    public override bool IsBoosted(eBoosterType type)
    {
        return _boosted[(int)type];
    }

    public override int GetRewardGrade(eRewardType type)
    {
        return _rewardGrade[(int)type];
    }

    /// <summary>
    /// Prepares the next-match screen. It selects the league's current enemy by name, turns both
    /// boxers toward each other, fills both info boxes, takes the fight money from the league, and
    /// calls Exhaust on the player.
    /// </summary>
    public override void OnSelected()
    {
        UIPanelManager.instance.BringIn("Panel_Main_Play_Career_NextMatch");
        GameManager.instance.player.SetCondition(SaveData.GetCondition());
        string enemyName = GameManager.leagueManager.enemy.name;

        GameManager.instance.SelectEnemy(enemyName);
        GameManager.instance.enemy.Show(true);
        GameManager.instance.LookAtEachOther(true);

        MatchInfoUI ui = GUIEventHandler.instance.matchCareer;
        Athlete player = GameManager.instance.player;
        Athlete enemy = GameManager.instance.enemy;
        ui.boxer1P.UpdateInfo(player);
        ui.boxer2P.UpdateInfo(enemy);
        GameManager.eventHandler.OnGameSelect();
        GameManager.instance.fightMoney = GameManager.leagueManager.fightMoney;
        GameManager.instance.player.Exhaust();
    }

    public override void OnSelectEnemy()
    {
        // The same mission description is written to every label in missionDesc.
        MatchInfoUI info = GUIEventHandler.instance.matchCareer;

        // update mission info
        string desc = string.Empty;
        MatchMission mission = GameManager.instance.matchMission;
        if (null != info.missionDesc)
        {
            desc = mission.GetCurrentMissionDesc();
            foreach (var it in info.missionDesc)
            {
                it.Text = desc;
            }
        }

        if (null != info.missionSign)
        {
            // The sign is hidden and then shown again, so its show animation restarts from a clean
            // state.
            bool activeSign = null != mission.currentMission ? true : false;
            info.missionSign.gameObject.SetActiveRecursively(false);
            info.missionSign.gameObject.SetActiveRecursively(activeSign);
            info.missionSign.SetCurAnimator(activeSign ? "Show" : "Hide");
        }
        // The enemy's strength comes from the league's current level data.
        GameManager.instance.enemy.ApplyLeagueLevel(
            GameManager.leagueManager.levelData);
    }

    /// <summary>
    /// Hit resolution is handed to GameManager.
    /// </summary>
    public override void TryToHit(Athlete hitter)
    {
        GameManager.instance.TryToHit(hitter);
    }

    /// <summary>
    /// Notifies the hitter first, then the opponent. When activeLookAt is set, the hitter turns
    /// toward the opponent's position. The shared event handler is told of the attempt even when
    /// there is no opponent.
    /// </summary>
    public override void OnAttackBegin(Athlete hitter)
    {
        hitter.OnAttack();

        Athlete opponent = GameManager.instance.GetOpponent(hitter);
        if (opponent)
        {
            opponent.OnTargetAttack();

            if (hitter.activeLookAt)
            {
                hitter.LookAt(opponent.TM.position);
            }
        }

        GameManager.eventHandler.OnTryHit(hitter);
    }

    /// <summary>
    /// The event handler processes the hit before the crowd reacts, and the cheer is given the
    /// attack result.
    /// </summary>
    public override void OnHit(Athlete hitter, Athlete target, NewAttackResult result)
    {
        GameManager.eventHandler.OnHit(hitter, target, result);
        Cheer(hitter, target, result);
    }

    /// <summary>
    /// The base miss handling runs first, then the crowd reacts without an attack result.
    /// </summary>
    public override void OnMiss(Athlete hitter, Athlete target)
    {
        base.OnMiss(hitter, target);
        Cheer(hitter, target);
    }
}
