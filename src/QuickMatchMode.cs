/*
 * Runs one exhibition fight against the currently selected enemy. A locked opponent stops the
 * match before it starts. Otherwise the fight is set up, the first-run tutorial may show, and the
 * round state begins. After the fight, MatchReward fills the per-category money and grade arrays
 * that GetRewardValue, GetRewardGrade and IsBoosted later serve to the result screen. OnGameWin
 * saves the result and sets the _unlocked or _clearAll flags, which CheckPopupNoticeUnlock then
 * uses up one popup at a time. Rage and mega punch tutorials interrupt the fight once each,
 * keeping the interrupted state in _prevState and restoring it when the popup closes.
 */
using UnityEngine;

public class QuickMatchMode : GameMode
{
	[System.NonSerialized]
	protected static readonly Vector3 UNLOCK_ALL_MSG_OFFSET = new Vector3(0, -20, 0);
	/// <summary>
	/// Saved event key; a count above zero means the tutorial has been shown and is skipped from
	/// then on.
	/// </summary>
	protected static readonly string RageNoticeEventName = "Tutorial/Rage";
	protected static readonly string MegaPunchNoticeEventName = "Tutorial/MegaPunch";

	/// <summary>
	/// Shop item ids that RewardClearAll marks as purchased; OnUnlockAll also shows them as icons
	/// in the clear-all message.
	/// </summary>
	public int[]		_prizeItems;		// specified by UnityEditor

	/// <summary>
	/// State that was active when a rage or mega punch tutorial interrupted the fight; the tutorial
	/// end handlers force it back.
	/// </summary>
	protected GameManager.GameStateID _prevState = GameManager.GameStateID.FIGHTING;
	protected GameObject[]	_itemIcons = null;
	/// <summary>
	/// Indexed by eRewardType cast to int; MatchReward fills all four entries each match, and the
	/// grade array is read by MatchCompleteGrade.
	/// </summary>
	protected int[]			_rewardMoney = new int[4];
	protected int[]			_rewardGrade = new int[4];
	/// <summary>
	/// Equals _rewardMoney entry by entry when no coin booster was used.
	/// </summary>
	protected int[]			_boostedMoney = new int[4];
	/// <summary>
	/// Indexed by eBoosterType cast to int; MatchReward writes the COIN and XP entries.
	/// </summary>
	protected bool[]		_boosted = new bool[3];
	/// <summary>
	/// Set by OnGameWin when UnlockBoxer returns an index above zero; cleared once
	/// CheckPopupNoticeUnlock shows the unlock message.
	/// </summary>
	public bool				 _unlocked = false;
	protected bool			_showTutorial = false;
	protected bool			_isRageNoticed = false;
	protected bool			_isMegaPunchNoticed = false;
	protected Object[]	_tutoRagePrefabs;
	/// <summary>
	/// Set when a win first completes the whole association; CheckPopupNoticeUnlock reads it and
	/// OnUnlockAll clears it.
	/// </summary>
	protected bool			_clearAll = false;

	public QuickMatchMode()
	{
		_modeID = GameModeID.QUICK_MATCH;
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
		get { return Constants.instance.gameStateTimeTable.fightTime; }
	}

	protected override void Awake()
	{
		base.Awake();
	}

	public override bool IsNeedAI()
	{
		return true;
	}

	public override void OnBackButton()
	{
		// During play, the game pauses behind a yes/no box: yes goes to the main menu and no
		// resumes. Outside play it leaves at once.
		if (GameManager.instance.isPlaying)
		{
			string msg = StringTable.instance.GetItem(StringTable.StringId.Common_BackToTitle);
			UIMessageBox.instance.Begin(GUIEventHandler.instance.GotoMainMenu,
										GUIEventHandler.instance.ResumeGame,
										string.Empty,
										msg,
										UIMessageBox.MessageType.YESNO);
			GameManager.instance.Pause(true);
		}
		else
		{
			GUIEventHandler.instance.GotoMainMenu();
		}
	}

	public override void DressUp(Athlete boxer, int[] items, string face, bool locked)
	{
		ShopData.instance.DressUp(boxer, items, face, locked);
	}

	public override void OnMatchStart()
	{
		BoxerData boxerData = GameManager.theAssociation.GetBoxer(GameManager.instance.curEnemyIndex);

		// A locked enemy ends this method before base.OnMatchStart runs, so no match begins. The
		// saved free-app limit flag chooses which notice is shown.
		if (boxerData != null && !boxerData.unlocked)
		{
			UIMessageBox instance = UIMessageBox.instance;
			// free app limit notification
			if (SaveData.GetUnlockBoxerLimit())
			{
				GUIEventHandler.instance.OnFreeAppLimit(GameManager.instance.curGameMode.modeID);
				return;
			}
			else
			{
				instance.Begin(StringTable.StringId.Exhibition_LockedBoxer);
				return;
			}
		}
		else if (boxerData != null && !boxerData.custom)
		{
			// Per-boxer match counter for stock boxers only. The first match (count 0) is
			// reported, then the count rises by one; custom boxers are never counted.
			int matchCount = SaveData.GetArcadeMatchCount(boxerData.name);
			if (0 == matchCount)
			{
				FlurryHelper.OnArcadeFirstMatch(boxerData.name);
			}
			SaveData.SetArcadeMatchCount(boxerData.name, matchCount + 1);
		}

		base.OnMatchStart();
	}

	public override void ShowHideUI()
	{
		// show hide in-game UI
		GUIEventHandler.instance.BringInVsPanel();

		base.ShowHideUI();
	}

	public override void OnGameStart()
	{
		base.enabled = true;

		// With the first-run tutorial, this method runs twice. The first call sets up the fight,
		// forces TUTORIAL and opens the popup. OnTutorialEnd clears the flag and calls it again,
		// and because the state is then TUTORIAL, setup is skipped and the round starts.
		if (!GameManager.instance.CheckGameState(GameManager.GameStateID.TUTORIAL))
		{
			ShowHideUI();

			GUIEventHandler.instance.SetInGameVsName(GameManager.instance.player.name, GameManager.instance.enemy.displayName);
			GUIEventHandler.SetFlagCountry(GUIEventHandler.instance._InGameVS.flag1P, GameManager.instance.player.country);
			GUIEventHandler.SetFlagCountry(GUIEventHandler.instance._InGameVS.flag2P, GameManager.instance.enemy.country);
			GUIEventHandler.instance._InGameVS.Reset();

			UpdateEnemyTip();

			// reset boxer's stat and look at each other(opponents will look at each other)
			GameManager.instance.player.SetCondition(100);
			GameManager.instance.player.Reset();
			GameManager.instance.enemy.Reset();
			GameManager.instance.enemy.Show(true);
			// reset round
			GameManager.instance.ResetRound();

			// set camera to player
			GameCamera.instance.followToPlayer = true;
			
			if (SaveData.IsShowTutorial())
			{
				GameManager.instance.StateInputForce(GameManager.GameStateID.TUTORIAL);
				UIPopupTutorial.instance.Begin(this, "OnTutorialEnd");

				return;
			}
		}

		// start round
		GameManager.instance.StateInputForce(GameManager.GameStateID.ROUND);
		GameManager.instance.FsmEvent("match");

		PlayBgm();
	}

	protected void UpdateEnemyTip()
	{
		// Builds a string id from the enemy name with spaces and hyphens removed; for example,
		// "Big-Joe Smith" becomes EnemyTip_BigJoeSmith. If no such StringId exists, the tip shown
		// is empty.
		string enemyName = GameManager.instance.enemy.name.Replace(" ", string.Empty);
		string tipStringName = string.Format("EnemyTip_{0}", enemyName.Replace("-", string.Empty));
		string enemyTip = string.Empty;
		if (System.Enum.IsDefined(typeof(StringTable.StringId), tipStringName))
		{
			StringTable.StringId id = (StringTable.StringId)System.Enum.Parse(typeof(StringTable.StringId), tipStringName);
			enemyTip = StringTable.instance.GetItem(id);
		}
		GUIEventHandler.instance._InGameVS.setTips(enemyTip);
	}

	public override void MatchReward()
	{
		GameManager gm = GameManager.instance;
		Athlete player = gm.player;

		// Four reward categories, matching the length of the reward arrays; the loops cast 0 to 3
		// to eRewardType.
		int eRewardTypeCount = 4;
		int nBaseRewardMoney = 0;
		int nBoostedRewardMoney = 0;

		// <!-- calculate money
		for (int i = 0; i < eRewardTypeCount; i++)
		{
			gm.CalcMatchRewardMoney(player, (eRewardType)i, out _rewardMoney[i], out _rewardGrade[i]);
			nBaseRewardMoney += _rewardMoney[i];
		}

		eBoosterType sBoostType = eBoosterType.COIN;
		int nCoinBoostCount = SaveData.GetBoostCount(sBoostType);

		// A match with at least one coin booster spends one charge; for example, a count of 2
		// boosts every category and saves 1. With a count of 0, the boosted amounts simply copy
		// the base amounts.
		_boosted[(int)sBoostType] = 0 < nCoinBoostCount ? true : false;

		if (_boosted[(int)sBoostType])
		{
			for (int i = 0; i < eRewardTypeCount; i++)
			{
				_boostedMoney[i] = GameEventHandler.CalcBoostValue(sBoostType, _rewardMoney[i]);
				nBoostedRewardMoney += _boostedMoney[i];
			}

			SaveData.SetBoostCount(sBoostType, nCoinBoostCount - 1);
		}
		else
		{
			for (int i = 0; i < eRewardTypeCount; i++)
			{
				_boostedMoney[i] = _rewardMoney[i];
			}

			nBoostedRewardMoney = nBaseRewardMoney;
		}

		sBoostType = eBoosterType.XP;
		// The XP booster is only checked here, not decremented.
		_boosted[(int)sBoostType] = 0 < SaveData.GetBoostCount(sBoostType) ? true : false;

		// <!-- calculate XP(exp)
		int nXp = GameEventHandler.ApplyBooster(eBoosterType.XP, nBaseRewardMoney);				// money -> exp via booster
		nXp = GameEventHandler.CalcRewardXp(gm.prevLV, gm.prevXP, nXp);

		CheckBoostRunOut();
		// Must run after the grade loop above, since it reads _rewardGrade through GetRewardGrade.
		MatchCompleteGrade();

		gm.OnMatchReward(nBoostedRewardMoney, nXp);
	}

	protected void MatchCompleteGrade()
	{
		// Grade ranges from 0 to 3, with one point each for a KO win, an OFFENSE grade of 0 and a
		// DEFENSE grade of 0. For example, a decision win with offense grade 0 and defense grade 1
		// scores 1. Only a score above the saved one is stored and reported; losses and custom
		// boxers store nothing.
		int grade = 0;

		if (!GameManager.instance.wonMatch)
		{
			return;
		}

		string boxerName = GameManager.instance.enemy.name;
		BoxerData boxerData = GameManager.theAssociation.GetBoxer(boxerName);

		if (boxerData == null || boxerData.custom)
		{
			return;
		}

		if (GameManager.instance.wonKO)
		{
			grade++;
		}

		if (GetRewardGrade(eRewardType.OFFENSE) == 0)
		{
			grade++;
		}

		if (GetRewardGrade(eRewardType.DEFENSE) == 0)
		{
			grade++;
		}

		if (grade > SaveData.GetArcadeCompleteGrade(boxerName))
		{
			SaveData.SetArcadeCompleteGrade(boxerName, grade);
			CologHelper.OnArcadeClear(boxerName, grade);
		}
	}

	public override int GetRewardValue(eRewardType type, bool boost)
	{
		return boost ? _boostedMoney[(int)type] : _rewardMoney[(int)type];
	}

	public override int GetRewardGrade(eRewardType type)
	{
		return _rewardGrade[(int)type];
	}

	public override bool IsBoosted(eBoosterType type)
	{
		return _boosted[(int)type];
	}

	private void RewardClearAll()
	{
		// The saved flag limits the prize grant to one time across sessions; the challenger list
		// is refreshed after the items are granted.
		if (SaveData.DidRewardUnlockBoxerAll())
		{
			return;
		}

		foreach(int itemId in _prizeItems)
		{
			SaveData.SetItemPurchased(itemId, true);
		}

		SaveData.SetRewardUnlockBoxerAll(true);
		GameManager.theAssociation.UpdateChallenger();
	}

	public override void OnGameWin()
	{
		string boxerName = GameManager.instance.enemy.name;

		// Mirrors OnGameOver up to the association update, then adds the unlock logic below.
		GUIEventHandler.instance._InGameVS.Reset();

		GameManager.instance.player.record.SaveMatchRecord();

		// show game result
		ShowGameResult();

		// save result
		SaveMatchResult(true);

		FlurryHelper.OnArcadeWin(GameManager.instance.curEnemyIndex + 1, boxerName);
		GameManager.theAssociation.OnGameOver(true, boxerName);

		GameManager.instance.achievementManager.OnGameOver();

		// In the unpaid app, once any boxer is unlocked, the limit flag is set and the method
		// returns, so this win unlocks no league or boxer.
		if (!SaveData.IsPaidApp() && SaveData.GetUnlockedBoxerCount() > 0)
		{
			SaveData.SetUnlockBoxerLimit(true);
			return;
		}
		
		UnlockLeague(boxerName);

		// Completing the association for the first time takes precedence: prizes are granted, the
		// clear-all popup is queued, and no single boxer unlock is attempted.
		if (!SaveData.DidRewardUnlockBoxerAll() && GameManager.theAssociation.isClearAll)
		{
			RewardClearAll();
			_clearAll = true;
			return;
		}

		int unlockBoxerIndex = GameManager.theAssociation.UnlockBoxer(boxerName);
		// Only an index above zero counts as an unlock, so a result of 0 or below leaves _unlocked
		// false.
		_unlocked = unlockBoxerIndex > 0 ? true : false;
	}

	protected void UnlockLeague(string boxerName)
	{
		// Each league that is still locked and names the beaten boxer as its unlock boxer is
		// unlocked and marked new; several leagues can share the same boxer.
		foreach (LeagueInfo item in Constants.instance.leagues)
		{
			if (SaveData.GetLeagueUnlocked(item.id))
			{
				continue;
			}

			if (item.boxerForUnlock != boxerName)
			{
				continue;
			}

			SaveData.SetLeagueUnlocked(item.id, true);
			SaveData.SetNoticeNew(item.id, true);

			FlurryHelper.OnLeagueUnlocked(item.id);
		}
	}

	public override void OnLeaveMode()
	{
		if (GameManager.instance.isPlaying)
		{
			GameManager.instance.EndGame();
		}

		AudienceManager.instance.StopFlashes();

		CommonAction.SafeDestroyWithTag("InGameEffect");
	}

	public override void OnGameOver()
	{
		// Disables this component, which OnGameStart re-enables. Unlike OnGameWin, no unlocks are
		// processed here.
		base.enabled = false;

		string boxerName = GameManager.instance.enemy.name;

		GUIEventHandler.instance._InGameVS.Reset();

		GameManager.instance.player.record.SaveMatchRecord();

		// show game result
		ShowGameResult();

		// save result
		SaveMatchResult(false);

		FlurryHelper.OnArcadeLose(GameManager.instance.curEnemyIndex + 1, boxerName);

		GameManager.instance.achievementManager.OnGameOver();

		GameManager.theAssociation.OnGameOver(false, boxerName);
	}

	/// <summary>
	/// Close handler of the clear-all message. It destroys the icons made by OnUnlockAll but keeps
	/// the array for reuse, moves the titles back, and then continues the popup chain.
	/// </summary>
	private void OnUnlockAllOK()
	{
		// remove sprite
		if (_itemIcons != null)
		{
			for (int i = 0; i < _itemIcons.Length; i++)
			{
				CommonAction.SafeDestroy(_itemIcons[i]);
				_itemIcons[i] = null;
			}
		}

		// revert message position
		foreach(SpriteText spriteText in UIMessageBox.instance._spriteTitle)
		{
			spriteText.transform.localPosition -= UNLOCK_ALL_MSG_OFFSET;
		}

		CheckPopupNotice();
	}

	private void OnUnlockAll()
	{
		// With no prize items, only the plain message is shown and the title offset is never
		// applied.
		if (_prizeItems != null && 0 < _prizeItems.Length)
		{
			if (_itemIcons == null)
			{
				_itemIcons = new GameObject[_prizeItems.Length];
			}

			// show items
			for (int i = 0; i < _prizeItems.Length; i++)
			{
				ShopItemInfo info = ShopData.instance.GetItemInfo(_prizeItems[i]);
				GameObject loadObj = Resources.Load(info._iconFileName, typeof(GameObject)) as GameObject;

				if (null == loadObj)
				{
					continue;
				}

				_itemIcons[i] = CommonAction.CreateGameObjectAndAttach(loadObj, UIMessageBox.instance.gameObject);

				UIListItem listItem = _itemIcons[i].GetComponent<UIListItem>();
				if (null != listItem)
				{
					listItem.controlIsEnabled = false;
					listItem.selected = true;
				}
			}

			// arrange icons
			float itemWidth = 0;
			float itemHeight = 0;

			// Icon size comes from the first icon only. If that icon failed to load, width and
			// height stay 0 and every icon lands on the OK button position.
			if (null != _itemIcons[0])
			{
				UIListItem item = _itemIcons[0].GetComponent<UIListItem>();

				if (null != item)
				{
					itemWidth = item.width;
					itemHeight = item.height;
				}
			}

			Vector3 iconOrigin = UIMessageBox.instance.posOK;
			float iconCount = _itemIcons.Length;
			float iconMargin = itemWidth * 0.1f;
			// Icons are centered over the OK button. For example, 3 icons of width 100 give a
			// margin of 10 and a total of 320, so x starts at (-320 + 100) / 2 = -110 and the
			// centers sit at -110, 0 and +110.
			float iconTotalWidth = iconCount * itemWidth + (iconCount - 1) * iconMargin;

			iconOrigin.y += itemHeight * 0.9f;
			iconOrigin.x += (-iconTotalWidth + itemWidth) * 0.5f;

			foreach (GameObject iconObj in _itemIcons)
			{
				if (null != iconObj)
				{
					iconObj.transform.localPosition = iconOrigin;
				}

				// The x position advances even for an icon that failed to load, which leaves a gap
				// in its slot.
				iconOrigin.x += itemWidth + iconMargin;
			}

			// move message text
			foreach (SpriteText text in UIMessageBox.instance._spriteTitle)
			{
				text.transform.localPosition += UNLOCK_ALL_MSG_OFFSET;
			}
		}

		string msg = StringTable.instance.GetItem(StringTable.StringId.Exhibition_ClearAll);
		UIMessageBox.instance.Begin(OnUnlockAllOK, null, msg, string.Empty, UIMessageBox.MessageType.OK);

		// Cleared here so that CheckPopupNoticeUnlock does not show the clear-all message again.
		_clearAll = false;
	}

	public override void OnResultNext()
	{
		base.OnResultNext();

		GUIEventHandler.instance.EndPopup();

		DoNextMatch();
	}

	public override bool CheckPopupNoticeCleanKOReward()
	{
		// The gold is added to saved money as soon as the popup opens; closing the panel returns
		// to CheckPopupNotice. _cleanKORewarded keeps it from being paid twice.
		if (GameManager.instance.isCleanKO && !_cleanKORewarded)
		{
			string title = StringTable.instance.GetItem(StringTable.StringId.UIText_CleanKO_Title);
			string msg = StringTable.instance.GetItem(StringTable.StringId.UIText_CleanKO_Msg);
			string countText = string.Format(StringTable.instance.GetItem(StringTable.StringId.UIText_GreenGoldText), GameManager.instance.CleanKOReward);

			UIPopupDailyEventReward panel = (UIPopupDailyEventReward)GUIEventHandler.instance.GetRuntimePanel("Panel_Popup_DailyEvent_Reward");
			panel.setRewardData(CheckPopupNotice, title, countText, msg, Constants.instance.GoldIcon, true);
			GUIEventHandler.instance.BeginPopup(panel);

			SaveData.SetMoney(false, SaveData.GetMoney(false) + (int)GameManager.instance.CleanKOReward);

			_cleanKORewarded = true;

			return true;
		}

		return false;
	}

	public override bool CheckPopupNoticeUnlock()
	{
		// Popups are checked in priority order: boxer unlock, then clear-all, then the base
		// checks. A true result means a popup has taken over the flow, and the unlock message
		// returns to CheckPopupNotice when closed.
		if (_unlocked)
		{
			_unlocked = false;

			UIMessageBox msgbox = UIMessageBox.instance;
			string msg = StringTable.instance.GetItem(StringTable.StringId.Exhibition_BoxerUnlocked);

			msgbox.Begin(CheckPopupNotice, null, string.Empty, msg, UIMessageBox.MessageType.OK);

			return true;
		}
		else if (_clearAll)
		{
			OnUnlockAll();

			return true;
		}
		else if (base.CheckPopupNoticeUnlock())
		{
			const float DELAY = 0.0f;

			// ShowResultNextPanel is deferred through Invoke rather than called directly.
			Invoke("ShowResultNextPanel", DELAY);

			return true;
		}

		return false;
	}

	public override void OnRetryMatch()
	{
		// Reset Status of boxer
		GameManager.instance.LookAtEachOther(true);
		GameManager.instance.player.Reset();
		GameManager.instance.player.Relax(true);
		GameManager.instance.enemy.Reset();
		GameManager.instance.enemy.Relax(true);
		GameManager.instance.enemy.Show(true);

		// Forces GAME_MENU before StartGame so the match restarts from the menu state with both
		// boxers reset.
		GameManager.instance.StateInputForce(GameManager.GameStateID.GAME_MENU);
		GameManager.instance.StartGame();
	}

	public void DoNextMatch()
	{
		// The next enemy is chosen with SelectEnemy's default between switching to MENU and
		// switching back to QUICK_MATCH, and the quick match panel is brought in from the result
		// screen.
		GameManager.instance.SelectMode(GameModeID.MENU);

		// select next enemy
		GameManager.instance.SelectEnemy();

		// bring in quick match screen
		UIPanel quickMatch = GUIEventHandler.instance.fightResultNext.quickMatch;
		UIPanelManager.instance.BringIn(quickMatch);

		GameManager.instance.SelectMode(GameModeID.QUICK_MATCH);

		GameManager.instance.player.Relax(true);
		GameManager.instance.enemy.Relax(true);
	}

	public override void OnSelected()
	{
		// bring in quick match screen
		UIPanelManager.instance.BringIn("Panel_Main_Play_Exhibition");

		// reset player position
		GameManager.instance.LookAtEachOther(true);
		GameManager.instance.player.Reset();
		GameManager.instance.SelectEnemy();

		GameManager.instance.player.Show(true);
		GameManager.instance.enemy.Show(true);

		GameManager.eventHandler.OnGameSelect();

		// Fight money is reset to a constant each time the mode is selected.
		GameManager.instance.fightMoney = Constants.instance._FightMoneyTemp;

		MatchInfoUI matchInfo = GUIEventHandler.instance.matchExhibition;
		Athlete player = GameManager.instance.player;
		
		matchInfo.boxer1P.UpdateInfo(player);
		matchInfo.boxer2P.UpdateInfo(GameManager.instance.enemy);

		// OnSelect - once
        _showTutorial = false;
        // Tutorial flags are re-read from the save each time the mode is selected. A player with
        // no mega punch data counts as already noticed, so only the rage tutorial can show for
        // them.
        _isRageNoticed = 0 < SaveData.GetEventCount(RageNoticeEventName);
        _isMegaPunchNoticed = GameManager.instance.player.megaPunchData == null || 0 < SaveData.GetEventCount(MegaPunchNoticeEventName);
	}

	public override void OnSelectEnemy()
	{
		MatchInfoUI matchInfo = GUIEventHandler.instance.matchExhibition;

		string missionMsg = string.Empty;
		Athlete enemy = GameManager.instance.enemy;
		BoxerAssociation association = GameManager.theAssociation;
		BoxerData boxer = association.GetBoxer(GameManager.instance.enemy.name);



		// locked
		if (null != matchInfo.locked)
		{
			// The lock badge hides when the boxer is unlocked, and the challenger badge shows only
			// for a challenger.
			matchInfo.locked.Hide(boxer.unlocked);
		}

		// challenger
		if (null != matchInfo.challenger)
		{
			matchInfo.challenger.Hide(!association.IsChallenger(boxer.name));
		}

		// status
		matchInfo.boxer2P.UpdateInfo(enemy);

		// delete button
		if (null != matchInfo.delete)
		{
			// The delete button is shown and enabled only for custom boxers.
			matchInfo.delete.Hide(boxer.custom == false);
			matchInfo.delete.controlIsEnabled = boxer.custom;
		}

		// unlock, mission
		if (boxer.custom == false && boxer.unlocked == false)
		{
			missionMsg = boxer.attribute.unlockCondition.ToString();
			print("Unlock Cond : " + missionMsg);
		}

		if (matchInfo.unlockDesc != null)
		{
			foreach (var spriteText in matchInfo.unlockDesc)
				spriteText.Text = missionMsg;
		}


		if (null != matchInfo.missionSign)
		{
			bool isNotify = 0 < missionMsg.Length ? true : false;

			// Turning the sign off before setting it to isNotify forces a fresh activation when it
			// was already shown.
			matchInfo.missionSign.gameObject.SetActiveRecursively(false);
			matchInfo.missionSign.gameObject.SetActiveRecursively(isNotify);

			matchInfo.missionSign.SetCurAnimator(isNotify ? "Show" : "Hide");
		}

		if (null != matchInfo.completeGrade)
		{
			matchInfo.completeGrade.SendMessage("Refresh", SendMessageOptions.DontRequireReceiver);
		}
	}

	public override void TryToHit(Athlete hitter)
	{
		GameManager.instance.TryToHit(hitter);
	}

	public override void OnAttackBegin(Athlete hitter)
	{
		hitter.OnAttack();

		Athlete target = GameManager.instance.GetOpponent(hitter);

		if (target)
		{
			target.OnTargetAttack();

			// The hitter turns toward the target only when activeLookAt is set.
			if (hitter.activeLookAt)
			{
				hitter.LookAt(target.TM.position);
			}
		}

		GameManager.eventHandler.OnTryHit(hitter);
	}

	public override void OnHit(Athlete hitter, Athlete target, NewAttackResult result)
	{
		GameManager.eventHandler.OnHit(hitter, target, result);
		Cheer(hitter, target, result);
	}

	public override void OnMiss(Athlete hitter, Athlete target)
	{
		base.OnMiss(hitter, target);
		Cheer(hitter, target);
	}

	public override void OnRage(Athlete target)
	{
        // Only the player's rage triggers tutorials, and only while at least one of the two is
        // unseen and no tutorial is already showing.
        if (!GameManager.instance.IsPlayer(target))
		{
			return;
		}

        if (_isRageNoticed && _isMegaPunchNoticed)
        {
            return;
        }

        GameManager.GameStateID state = GameManager.instance.curStateID;

        if (state == GameManager.GameStateID.TUTORIAL)
        {
            return;
        }

        // The state is stored before TUTORIAL is forced, so the end handlers can restore it. When
        // both tutorials are pending, rage shows first and OnTutorialRageEnd chains mega punch.
        _prevState = state;
		GameManager.instance.StateInputForce(GameManager.GameStateID.TUTORIAL);

        if (!_isRageNoticed)
        {
            ShowRageTutorial();
        }
        else if (!_isMegaPunchNoticed)
        {
            ShowMegaPunchTutorial();
        }
	}

    private void ShowRageTutorial()
    {
        // Pauses the game and disables input. The event count is saved right away, so the tutorial
        // is not shown again even if the popup is never finished.
        _tutoRagePrefabs = ResourceManager.instance.FindResourcesWithTag("Tutorial/Rage");

        UIPopupTutorial.instance.Begin(this, "OnTutorialRageEnd", _tutoRagePrefabs);
        InputManager.instance.inputEnabled = false;
        GameManager.instance.Pause(true);
        SaveData.SetEventCount(RageNoticeEventName, 1);

        _isRageNoticed = true;
    }

    private void ShowMegaPunchTutorial()
    {
        _tutoRagePrefabs = ResourceManager.instance.FindResourcesWithTag("Tutorial/MegaPunch");

        UIPopupTutorial.instance.Begin(this, "OnTutorialMegaPunchEnd", _tutoRagePrefabs);
        InputManager.instance.inputEnabled = false;
        GameManager.instance.Pause(true);
        SaveData.SetEventCount(MegaPunchNoticeEventName, 1);

        _isMegaPunchNoticed = true;
    }

	private void OnTutorialEnd()
	{
		SaveData.SetShowTutorial(false);
		GUIEventHandler.instance.EndPopup();
		OnGameStart();
	}

	private void OnTutorialRageEnd()
	{
		// If mega punch is still pending, it is shown without closing the popup or restoring the
		// state; the restore happens in OnTutorialMegaPunchEnd.
		if (!_isMegaPunchNoticed)
		{
			ShowMegaPunchTutorial();
			return;
		}

		GUIEventHandler.instance.EndPopup();

		GameManager.instance.StateInputForce(_prevState);
		GameManager.instance.Pause(false);
	}

	private void OnTutorialMegaPunchEnd()
	{
		GUIEventHandler.instance.EndPopup();

		GameManager.instance.StateInputForce(_prevState);
		GameManager.instance.Pause(false);
	}
}
