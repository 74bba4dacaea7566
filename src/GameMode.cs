/*
 * Base behaviour for one game mode, giving virtual hooks that the match flow calls for starting,
 * hitting, downs, countdowns, rounds and results, with defaults that subclasses override. After a
 * match, ShowGameResult records level-up and review flags and fills a queue of result UI prefabs.
 * Each OnResultScoreAnimEnd call spawns the next prefab, and an empty queue schedules
 * CheckPopupNotice one second later. CheckPopupNotice runs its checks in priority order, and each
 * popup it shows hands CheckPopupNotice back as its callback, so the chain repeats until no check
 * fires and ShowResultNextPanel runs. The camera and boxer anchor transforms are found lazily
 * under the in-game root and cached.
 */
using System.Collections.Generic;

using UnityEngine;

public class GameMode : MonoBehaviour
{
    [System.Serializable]
    public class CheerSound
    {
        public string hit;
        public string counter;
        public string down;
        public string miss;
    }

    public GameObject[]     _Hides;
    public string           _BgmOnStart;

    public CheerSound       _Cheers;

    /// <summary>
    /// Stays INVALID unless a subclass sets it, as MenuMode does in its constructor; modeName is
    /// its enum text, which SaveMatchResult passes to SaveData.SaveMatchResult.
    /// </summary>
    protected GameModeID            _modeID = GameModeID.INVALID;

    public string modeName { get { return _modeID.ToString(); } }

    /// <summary>
    /// Lets OnMatchStart run twice on an unpaid app: the first call sets it and opens the ad panel,
    /// which is given OnMatchStart by name, and the second call clears it and starts the game.
    /// </summary>
    protected bool          _showAD;
    /// <summary>
    /// _isLvUp, _itemUnlocked and _firstLvUp are set in ShowGameResult, and each is cleared by the
    /// popup check that shows it, so a later pass through CheckPopupNotice does not repeat that
    /// popup.
    /// </summary>
    protected bool          _isLvUp = false;
    protected bool          _itemUnlocked = false;
    protected bool          _firstLvUp = false;
    /// <summary>
    /// Reset to false on every ShowGameResult; the base CheckPopupNoticeCleanKOReward does not read
    /// it.
    /// </summary>
    protected bool          _cleanKORewarded = false;
    /// <summary>
    /// Fetched from the string table on first use in UpdateRoundText and reused after that.
    /// </summary>
    protected string        _roundTextFormat = null;

    protected Dictionary<NewAttackResult.eResult, CheerSound> _searchCheers = null;

    // public 말고 
    protected Transform _cameraTM;
    protected Transform _playerTM;
    protected Transform _enemyTM;

    /// <summary>
    /// Result UI prefabs waiting to be spawned, in the order ResetResultPrefabs enqueued them;
    /// OnResultScoreAnimEnd takes one per call.
    /// </summary>
    protected Queue<GameObject> _ResultPrefabs = new Queue<GameObject>();

    /// <summary>
    /// True means no review popup is due; ShowGameResult sets it from SaveData.IsReviewTime, and
    /// both review answers set it back to true.
    /// </summary>
    protected bool _reviewed = true;

    /// <summary>
    /// Boosters found used up by CheckBoostRunOut; CheckPopupNoticeBoostEnd removes one per call
    /// and shows one popup for it.
    /// </summary>
    protected Queue<eBoosterType> _runOutBoost = new Queue<eBoosterType>();

    public virtual bool pausable { get { return true; } }
    public virtual float roundTime { get { return float.MaxValue; } }

    public virtual bool reportGameResult { get { return false; } }
    public virtual bool hasRound { get { return false; } }

    /// <summary>
    /// Each anchor getter looks up its child of Constants.instance.InGameTM by name once and caches
    /// it; if the child is not found the field stays null and the lookup repeats on the next
    /// access.
    /// </summary>
    protected virtual Transform cameraTM {
        get {
            if (null == _cameraTM) {
                _cameraTM = Constants.instance.InGameTM.FindChild("Camera");
            }
            return _cameraTM;
        }
    }
    protected virtual Transform playerTM {
        get {
            if (null == _playerTM) {
                _playerTM = Constants.instance.InGameTM.FindChild("1P");
            }
            return _playerTM;
        }
    }
    protected virtual Transform enemyTM {
        get {
            if (null == _enemyTM) {
                _enemyTM = Constants.instance.InGameTM.FindChild("2P");
            }
            return _enemyTM;
        }
    }

    public virtual void ResetTransforms()
    {
        // Camera
        Transform tm = Camera.mainCamera.transform;
        tm.position = cameraTM.position;
        tm.rotation = cameraTM.rotation;

        // Boxers
        tm = GameManager.instance.player.transform;
        tm.position = playerTM.position;
        tm.rotation = playerTM.rotation;

        tm = GameManager.instance.enemy.transform;
        tm.position = enemyTM.position;
        tm.rotation = enemyTM.rotation;

        GameManager.instance.LookAtEachOther(true);
    }

    public virtual void PlayBgm()
    {
        if (null == SoundManager.instance)
            return;
        if (string.IsNullOrEmpty(_BgmOnStart))
            return;
        SoundManager.instance.PlayBgm(_BgmOnStart);
    }
    /// <summary>
    /// Returns the down animation of the hitter's current attack, or an empty string when the
    /// hitter has no current attack.
    /// </summary>
    public virtual string GetDownAnimName(Athlete hitter)
    {
        AttackAttribute attack = hitter.curAttack;
        if (null != attack)
            return attack.downAnimName;
        return string.Empty;
    }
    /// <summary>
    /// The locked argument is not forwarded: ShopData.DressUp always receives false from this base
    /// method.
    /// </summary>
    public virtual void DressUp(Athlete boxer, int[] items, string face, bool locked)
    {
        ShopData.instance.DressUp(boxer, items, face, false);
    }

    public virtual void ShowGameResult()
    {
        _isLvUp = GameManager.instance.isLevelUp;
        // True only when the player leaves level 1: prev 1 and cur 2 gives true, while prev 2 and
        // cur 3 gives false.
        _firstLvUp = (GameManager.instance.prevLV == 1 && 1 < GameManager.instance.curLV) ? true : false;
        if (_isLvUp)
        {
            Debug.Log("is level up ");
            _itemUnlocked = ShopData.instance.IsItemUnlocked(GameManager.instance.curLV);
        }
        else
            _itemUnlocked = false;

        // When IsReviewTime is true, _reviewed becomes false, which lets CheckPopupNoticeReview
        // show its popup.
        _reviewed = ! SaveData.IsReviewTime();

        _cleanKORewarded = false;

        // The queue must be filled before OnResultScoreAnimEnd runs, because that call dequeues
        // the first prefab right away.
        ResetResultPrefabs();

        UIPanelManager.instance.Dismiss();

        OnResultScoreAnimEnd();
    }
    protected virtual void ResetResultPrefabs()
    {
        FightResultUI fightResult = GUIEventHandler.instance._FightResult;
        // The win or lose prefab goes first, followed by the score and level prefabs;
        // EnqueueResultPrefab drops any that are null.
        GameObject resultObj = GameManager.instance.wonMatch ? fightResult.win : fightResult.lose;

        _ResultPrefabs.Clear();

        EnqueueResultPrefab(resultObj);
        EnqueueResultPrefab(fightResult.offenseScore);
        EnqueueResultPrefab(fightResult.defenseScore);
        EnqueueResultPrefab(fightResult.bonusScore);
        EnqueueResultPrefab(fightResult.level);
    }
    protected void EnqueueResultPrefab(GameObject prefab)
    {
        if (null == prefab)
            return;
        _ResultPrefabs.Enqueue(prefab);
    }

    /// <summary>
    /// Spawns one queued prefab per call and ends the sequence when the queue is empty. With all
    /// five prefabs present, the first five calls spawn them and the sixth reaches
    /// OnResultScoreFinish; ShowGameResult makes the first call.
    /// </summary>
    public virtual void OnResultScoreAnimEnd()
    {
        if (0 == _ResultPrefabs.Count)
        {
            OnResultScoreFinish();
            return;
        }

        GameObject prefab = _ResultPrefabs.Dequeue();
        CommonAction.CreateGameObjectAutoAttach(prefab);
    }

    protected virtual void OnResultScoreFinish()
    {
        float waitTime = 1.0f;
        // Invoke calls the method by its name after the delay, so renaming CheckPopupNotice would
        // break the popup chain without a compile error.
        Invoke("CheckPopupNotice", waitTime);
    }

    /// <summary>
    /// The priority order is review, clean KO reward, level-up, achievements, unlocks, then used-up
    /// boosters. The first check that returns true ends this pass, and its popup calls back into
    /// CheckPopupNotice, so the chain restarts from the top and passes over checks whose conditions
    /// were cleared.
    /// </summary>
    public virtual void CheckPopupNotice()
    {
        if (CheckPopupNoticeReview())
            return;
        if (CheckPopupNoticeCleanKOReward())
            return;
        if (CheckPopupNoticeLevelup())
            return;
        if (CheckPopupNoticeAchievements())
            return;
        if (CheckPopupNoticeUnlock())
            return;
        if (CheckPopupNoticeBoostEnd())
            return;

        float waitTime = 0f;
        // Once no check fires, the result panel is reached through Invoke by name rather than a
        // direct call, so the string has to match ShowResultNextPanel.
        Invoke("ShowResultNextPanel", waitTime);
    }

    public virtual bool CheckPopupNoticeCleanKOReward()
    {
        return false;
    }
    public virtual bool CheckPopupNoticeReview()
    {
        if (_reviewed)
            return false;

        string title = StringTable.instance.GetItem(StringTable.StringId.ReviewPopupTitle);
        string message = StringTable.instance.GetItem(StringTable.StringId.ReviewPopupMessage);
        UIMessageBox.instance.Begin(OnPopupReviewOK, OnPopupReviewCancel, title, message, UIMessageBox.MessageType.OKCANCEL);

        // Records that the prompt appeared; this is separate from OnReviewDone, which only the OK
        // answer calls.
        SaveData.OnReviewShowed();

        return true;
    }
    protected void OnPopupReviewOK()
    {
        // Setting _reviewed before re-entering CheckPopupNotice stops the review check from firing
        // again, so the chain moves on.
        _reviewed = true;
        SaveData.OnReviewDone();

        string url = string.Empty;
        url = Setting.instance.GetStringValue("/setting/review/url");

        Application.OpenURL(url);

        GUIEventHandler.instance.EndPopup();
        
        CheckPopupNotice();
    }
    protected void OnPopupReviewCancel()
    {
        // Cancel closes the prompt and continues the chain like OK, but records no review and
        // opens no URL.
        _reviewed = true;

        GUIEventHandler.instance.EndPopup();
        CheckPopupNotice();
    }

    /// <summary>
    /// When the player goes from level 1 to 2, both flags are set, so this fires twice: first the
    /// status point message, which clears _firstLvUp, then on the next pass the level status popup,
    /// which clears _isLvUp.
    /// </summary>
    public virtual bool CheckPopupNoticeLevelup()
    {
        if (_firstLvUp)
        {
            _firstLvUp = false;

            string message = StringTable.instance.GetItem(StringTable.StringId.Menu_LevelUp_StatusPointDesc);

            UIMessageBox.instance.Begin(CheckPopupNotice, null, string.Empty, message, UIMessageBox.MessageType.OK);
            return true;
        }

        if (_isLvUp)
        {
            _isLvUp = false;
            GUIEventHandler.instance.PopupLevelStatus(this, "CheckPopupNotice");
            return true;
        }

        return false;
    }

    public virtual bool CheckPopupNoticeUnlock()
    {
        // 미리 조회해둔 리그 해금 팝업부터 띄운다.
        string unlockedLeague = SaveData.GetNewestLeague();
        // PopupUnlockedLeague clears the stored league after showing it, so the next pass falls
        // through to skills and items.
        if(null != unlockedLeague && unlockedLeague.Length > 0)
        {
            PopupUnlockedLeague();
            return true;
        }

        // Skill
        SkillAttribute skill = GameManager.instance.skillManager.DequeueUnlocked();
        // Skills come out of the skill manager one at a time, so several unlocked skills give one
        // popup per pass until it yields null.
        if (null != skill)
        {
            GUIEventHandler.instance.PopupUnlockedSkills(skill, this, "CheckPopupNotice");
            return true;
        }
        if (_itemUnlocked)
        {
            _itemUnlocked = false;
            Debug.Log("Check Unlocked Items");
            GUIEventHandler.instance.PopupUnlockedItems(this, "CheckPopupNotice");
            return true;
        }
        return false;
    }

    public virtual bool CheckPopupNoticeBoostEnd()
    {
        // Returns false for an empty queue. A dequeued INVALID entry is dropped and false is
        // returned, so the chain goes on to the result panel while any remaining entries stay
        // queued.
        int count = _runOutBoost.Count;
        if (count <= 0)
            return false;

        eBoosterType type = _runOutBoost.Dequeue();
        if(type == eBoosterType.INVALID)
            return false;

        string boostName = type.ToString();
        // The localised booster name is found by building an enum member name from the booster's
        // own name; when StringTable.StringId has no such member, the raw enum name is shown.
        string key = string.Format("Item_BoostTypeName_{0}", type.ToString());
        if(System.Enum.IsDefined(typeof(StringTable.StringId), key))
        {
            StringTable.StringId id = (StringTable.StringId)System.Enum.Parse(typeof(StringTable.StringId), key);
            boostName = StringTable.instance.GetItem( id );
        }

        string warningFormat = StringTable.instance.GetItem(StringTable.StringId.Item_Popup_RunOut);
        // The booster name is passed as the single format argument.
        string warningLabel = string.Format(warningFormat, boostName);

        UIMessageBox.instance.Begin(CheckPopupNotice, null, string.Empty, warningLabel, UIMessageBox.MessageType.OK);
        return true;
    }

    /// <summary>
    /// Appends to _runOutBoost without clearing it, so a second call before the popups drain the
    /// queue adds the same boosters again.
    /// </summary>
    protected void CheckBoostRunOut()
    {
        // Scans every booster from INVALID up to BoostTypeCount. Only boosters that this mode reports as
        // active and whose saved count has reached zero are queued.
        for( eBoosterType _type = eBoosterType.INVALID; _type < eBoosterType.BoostTypeCount;  ++_type )
        {
            if (!IsBoosted(_type))
                continue;

            int count = SaveData.GetBoostCount(_type);
            // A saved count of zero or below counts as run out.
            if (0 < count)
                continue;
            
            _runOutBoost.Enqueue(_type);
        }

    }

    public virtual bool CheckPopupNoticeAchievements()
    {
        // 업적이 끝났으면 팝업을 띄운다.
        if (GameManager.instance.hasCompleteAchievements)
        {
            GUIEventHandler.instance.PopupAchievementComplete(this, "CheckPopupNotice");
            return true;
        }

        return false;
    }

    public virtual void ShowResultNextPanel()
    {
        // Returns without showing anything when the GUI handler or its result UI is missing.
        if(null == GUIEventHandler.instance || null == GUIEventHandler.instance.fightResult)
            return;

        UIPanelManager.instance.BringIn(GUIEventHandler.instance.fightResult.nextPanel);

        // won
        FightResultUI result = GUIEventHandler.instance.fightResult;
        bool won = GameManager.instance.wonMatch;

        // won is passed as the hide argument, so the retry button is hidden and disabled after a
        // win and shown after a loss.
        ShowHideRetryButton(result.retryButton, won);

        // The base mode always switches the champion button off.
        result.championButton.gameObject.SetActiveRecursively(false);
    }

    void PopupUnlockedLeague()
    {
        // Shows the league's display name when Constants knows the league, otherwise the stored
        // league key; clearing the stored value afterwards marks the notice as shown.
        string leagueName = SaveData.GetNewestLeague();
        string format = StringTable.instance.GetItem(StringTable.StringId.WorldSeries_LeagueUnlocked);

        LeagueInfo league = Constants.instance.GetLeagueInfo(leagueName);
        string message = string.Format(format, league == null ? leagueName : league.displayName);

        UIMessageBox mainMesaage = UIMessageBox.instance;
        mainMesaage.Begin(CheckPopupNotice, null, string.Empty, message, UIMessageBox.MessageType.OK);

        SaveData.SetNewestLeague(string.Empty);
    }

    public virtual void TryToHit(Athlete hitter)
    {
    }
    public virtual void OnAttackBegin(Athlete hitter)
    {
    }
    public virtual void OnAttackEnd(Athlete hitter)
    {
        if (GameManager.instance.CheckGameState(GameManager.GameStateID.MEGA_PUNCH))
        {
            if (0 == hitter.reservedActionCount)
            {
            }
        }
    }
    protected void Cheer(Athlete hitter, Athlete target, NewAttackResult result)
    {
        string soundName = string.Empty;
        // A downed target gets the down cheer whatever the result. Otherwise only HIT and COUNTER
        // have cheers, and any other result, or an empty cheer name, plays nothing.
        if (target.down)
        {
            soundName = _Cheers.down;
        }
        else
        {
            switch(result.result)
            {
                case NewAttackResult.eResult.HIT:
                    {
                        soundName = _Cheers.hit;
                    }
                    break;
                case NewAttackResult.eResult.COUNTER:
                    {
                        soundName = _Cheers.counter;
                    }
                    break;
            }
        }
        if (string.IsNullOrEmpty(soundName))
            return;

        SoundManager.instance.PlaySound(soundName);
    }
    protected void Cheer(Athlete hitter, Athlete target)
    {
        // The miss overload plays the miss cheer if one is set.
        string soundName = _Cheers.miss;
        if (string.IsNullOrEmpty(soundName))
            return;

        SoundManager.instance.PlaySound(soundName);
    }
    public virtual void OnHit(Athlete hitter, Athlete target, NewAttackResult result)
    {
    }
    public virtual void OnMiss(Athlete hitter, Athlete target)
    {
    }
    public GameModeID modeID
    {
        get { return _modeID; }
        set { _modeID = value; }
    }

    public virtual bool IsPlayable() { return true; }

    protected virtual void Awake()
    {
        // Modes start disabled; MenuMode turns itself on in OnGameStart.
        enabled = false;
    }

	public virtual void DoCeremony()
	{
		GameManager.instance.player.Ceremony();
	}

	public virtual void DoProvoke()
	{
		GameManager.instance.player.Provoke();
	}

    public virtual void OnSelected() { }
    public virtual void OnLeaveMode() { }
    public virtual void OnSelectEnemy() { }

    public virtual void UpdateRoundTimeText(SpriteText mesh, float leftTime)
    {
        if (null == mesh)
            return;

        // Splits the seconds into minutes and zero-padded seconds: 125.7 gives min 2 and sec 125 -
        // 120 = 5, shown as 2:05.
        int min = Mathf.FloorToInt(leftTime / 60.0f);
        int sec = Mathf.FloorToInt(leftTime) - (min * 60);
        mesh.Text = min.ToString() + ":" + sec.ToString("00");
    }

    public virtual void UpdateRoundText(SpriteText mesh)
    {
        if (null == mesh)
            return;

        if(string.IsNullOrEmpty( _roundTextFormat ))
            _roundTextFormat = StringTable.instance.GetItem(StringTable.StringId.InGame_RoundText);

        int current = GameManager.instance.curRound;
        int max = Constants.instance.roundCount;
        // The format is filled with the current round and then the round count, both as strings.
        mesh.Text = string.Format(_roundTextFormat, current.ToString(), max.ToString());
    }

    public virtual void OnMatchStart()
    {
        // On a paid app the ad is skipped and the first call starts the game. Otherwise the first
        // call sets _showAD and gives the ad panel this method's name; on the next call _showAD is
        // true, so it is reset and the game starts.
        if (!SaveData.IsPaidApp() && !_showAD)
        {
            _showAD = true;
            GUIEventHandler.instance._adPanel.Begin(this, "OnMatchStart");
            return;
        }

        _showAD = false;
        GameManager.instance.StartGame();
    }
    public virtual void OnGameStart()
    {
    }
    public virtual void OnGameWin()
    {
        OnGameOver();
    }
    public virtual void OnGameOver()
    {
    }
    public virtual void OnGameQuit()
    {
    }
    public virtual void OnRetryMatch()
    {
    }

    public virtual void Regen()
    {
    }
    public virtual void MatchReward()
    {
    }
    public virtual int GetRewardValue(eRewardType type, bool boost)
    {
        return 0;
    }
    public virtual int GetRewardGrade(eRewardType type)
    {
        return 0;
    }

    public virtual bool IsBoosted(eBoosterType type)
    {
        return false;
    }
    public virtual bool IsNeedAI()
    {
        return false;
    }
    public virtual void OnResultNext()
    {
        if (null != GarbageCollector.instance)
            GarbageCollector.instance.Collect();

        if (null != GameManager.instance)
            GameManager.instance.EndGame();

        // Clears the level-up flags once the result screen is left.
        _isLvUp = false;
        _firstLvUp = false;
    }
    public virtual void OnTryToHit(Athlete hitter) { }
    public virtual void OnTurnEnd(float realtimeTurnEnd) { }

    public virtual void SkipGameResult() { }

	#region 라운드 관련
	public virtual void OnRoundEnd() { }
    public virtual void ContinueTurn(float turnBeginTime) { }
    #endregion 라운드 관련

    public virtual void OnSelectOrder()
    {
    }
    public virtual void OnDown(Athlete target)
    {
        GameManager.eventHandler.OnDown();
    }
    public virtual void OnRage(Athlete target)
    {
    }
    public virtual void SaveMatchResult(bool win)
    {
        // The winner is the player on a win and the enemy otherwise, and its KO and perfect flags
        // are the ones saved. roundsTaken is curRound minus one, so a match ending in round 3
        // saves 2.
        Athlete winner = win ? GameManager.instance.player : GameManager.instance.enemy;
        bool knockOut = GameManager.instance.DidWinByKO(winner);
        int roundsTaken = GameManager.instance.curRound - 1;
        bool perfect = winner.perfect;

        SaveData.SaveMatchResult(modeName, win, knockOut, perfect, roundsTaken);

        string enemyName = GameManager.instance.enemy.name;

        if (GameManager.theAssociation != null)
        {
            BoxerData ai = GameManager.theAssociation.GetBoxer(enemyName);
            if (ai != null && ai.custom)
                enemyName = string.Empty;
        }
    }

    public virtual void ShowHideRetryButton(UIButton btn, bool hide)
    {
        if (null == btn)
            return;

        // Hiding the button also turns off its input, and showing it turns input back on.
        btn.Hide(hide);
        btn.controlIsEnabled = !hide;
    }

    public virtual void ShowHideUI()
    {
        foreach (GameObject go in _Hides)
        {
            // Null entries in _Hides are skipped.
            if (null == go)
                continue;
            go.SetActiveRecursively(false);
        }
    }

    public virtual void OnCornerEnd()
    {
        GameManager.instance.ContinueRound();
    }

    public virtual void OnBackButton()
    {

    }

    public virtual bool IsHideInGameButtons()
    {
        return false;
    }

    public virtual NewAttackResult CalcAttackResult(Athlete hitter, Athlete target)
    {
        return GameManager.instance.CalcAttackResult(hitter, target);
    }

    public virtual bool CheckGroggy(Athlete hitter, Athlete target)
    {
        // A target with mega punch or super armor is never groggy; all other cases go to
        // GameEventHandler.CheckGroggy.
        if (target.megaPunch || target.superArmor)
            return false;

        return GameEventHandler.CheckGroggy(hitter, target);
    }

    public virtual bool IsSpecialEventTarget(Athlete boxer)
    {
        return GameManager.instance.IsPlayer(boxer);
    }

    public virtual void TryToCountdown(Athlete loser)
    {
        // At zero or less HP, the knockout is recorded and the state is forced: a losing player
        // leads to KNOCK_OUT and a losing enemy to GAME_WIN. With HP left, the non-forced
        // StateInput is used, sending the player to KNOCK_OUT and the enemy to WAITING.
        if (loser.curHP <= 0)
        {
            GameManager.instance.OnKnockOut(loser);

            if (GameManager.instance.IsPlayer(loser))
                GameManager.instance.StateInputForce(GameManager.GameStateID.KNOCK_OUT);
            else
                GameManager.instance.StateInputForce(GameManager.GameStateID.GAME_WIN);
        }
        else
        {
            if (GameManager.instance.IsPlayer(loser))
                GameManager.instance.StateInput(GameManager.GameStateID.KNOCK_OUT);
            else
                GameManager.instance.StateInput(GameManager.GameStateID.WAITING);
        }
    }

    public virtual float GetRecoveryCount(Athlete boxer)
    {
        AnimationCurve curve = null;
        // The AI's recovery probability picks a curve from Constants. No aiStats means index 0,
        // and an index past the end of the table leaves the curve null for CalcRecoveryCount.
        int recoveryProbability = boxer.aiStats == null ? 0 : boxer.aiStats.recoveryProbability;
        if (recoveryProbability < Constants.instance._recoveryProbabilities.Length)
        {
            curve = Constants.instance._recoveryProbabilities[recoveryProbability]._curve;
        }

        // The MENTAL upgrade value is passed along with current and max HP.
        int value = boxer.upgrades.GetValue(StatUpgradeInfo.Type.MENTAL);
        return GameEventHandler.CalcRecoveryCount(curve, boxer.curHP, boxer.maxHP, value);
    }

    public virtual void UpdateBoxers()
    {
        Athlete player = GameManager.instance.player;
        Athlete enemy = GameManager.instance.enemy;
        // The boxer with the earlier state event time updates first, and the player goes first on
        // a tie; AI updates run only after both state updates.
        if (player.GetStateEventTime() <= enemy.GetStateEventTime())
        {
            player.UpdateState();
            enemy.UpdateState();
        }
        else
        {
            enemy.UpdateState();
            player.UpdateState();
        }
        player.UpdateAI();
        enemy.UpdateAI();
    }

    public virtual void UpdateRoundTime()
    {
        GameManager gameManager = GameManager.instance;
        // The round clock stops while either boxer is down and otherwise advances by the frame's
        // delta time.
        if (gameManager.player.down || gameManager.enemy.down)
            return;

        gameManager.elapsedRoundTime += Time.deltaTime;
    }
}
