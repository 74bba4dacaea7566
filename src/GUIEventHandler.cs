/*
 * Connects the game's buttons, purchase callbacks, event-service replies and mode changes to
 * GameManager, UIPanelManager, UIMessageBox and SaveData, and shows the matching panels and
 * message boxes. Awake publishes the one handler in the static instance field, and many callbacks
 * reach it through that field. Panels loaded on demand from resource tags are cached in
 * runtimePanels by name, so GetRuntimePanel, BringInRuntimePanel and the popup helpers share one
 * copy of each. At most one popup is tracked in _CurrentPopup, and BeginPopup and EndPopup switch
 * it and notify the current main panel. Many flows pass a method as the OK callback of a message
 * box or help popup, so that method runs again once the message is acknowledged.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Maldives;
using UnityEngine;

/// <summary>
/// Each enabled handler sets the static instance in its own Awake, so if two exist in a scene, the
/// one that wakes last is the one callbacks reach.
/// </summary>
public class GUIEventHandler : MonoBehaviour
{
	public UIManager _uiManager;

	/// <summary>
	/// Scene-assigned panel manager used by helpers such as BringInTitlePanel, BringLeaguePanel and
	/// OnBuySkillSuccess. Other methods reach the manager through UIPanelManager.instance instead.
	/// </summary>
	public UIPanelManager _uiPanelManager;

	public UIPanelBase _mainMenuPanel;

	/// <summary>
	/// Cache of panels created from resource tags, keyed by tag, which is also the GameObject name.
	/// GetRuntimePanel fills it and UnloadRuntimePanels prunes it.
	/// </summary>
	protected Dictionary<string, UIPanelBase> runtimePanels = new Dictionary<string, UIPanelBase>();

	/// <summary>
	/// Held state of the left hook button: true between OnLeftHookDown and OnLeftHookUp.
	/// </summary>
	protected bool _downedHookLeft;

	/// <summary>
	/// Held state of the right hook button: true between OnRightHookDown and OnRightHookUp.
	/// </summary>
	protected bool _downedHookRight;

	/// <summary>
	/// OnResultRetry and OnResultNext give the ad panel this handler and one of their own method
	/// names, so the ad panel can call that method back when the ad is done.
	/// </summary>
	public UIAdPanel _adPanel;

	public MainStatsUI _mainStatsUI;

	/// <summary>
	/// In-match HUD references for both sides, such as the health, DP, armor and rage bars, the
	/// names, and the pause and mega-punch buttons. Fields ending in 1P are used for the player,
	/// and fields ending in 2P for any other boxer.
	/// </summary>
	public InGameVsUI _InGameVS;

	public WorldSeriesUI _WorldSeriesUI;

	public RankingUI _RankingUI;

	public RankingUI _EventLeagueRankingUI;

	public InGameDownUI _InGameDown;

	public FightResultUI _FightResult;

	public FightResultNextUI _FightResultNext;

	public RegisterUI _RegisterUI;

	public MainStatsUI _MenuStats;

	public MatchInfoUI _matchExhibition;

	public MatchInfoUI _matchCareer;

	/// <summary>
	/// Set in Awake. Delegates and message-box callbacks in this class also reach the handler
	/// through this field.
	/// </summary>
	public static GUIEventHandler instance = null;

	public UIPanelBase _popupBuyFull;

	public UIPopupStatus _popupStatus;

	protected UIPopupAchievementInfo _popupAchievement;

	protected UIPanelBase _popupLevelup;

	protected UIPopupSkillUnlocked _popupUnlockedSkills;

	protected UIPopupUnlockedItems _popupUnlockedItems;

	protected UIPanelBase _popupSkillSelect;

	protected UIPopupSkillUpgrade _popupSkillUpgrade;

	/// <summary>
	/// Shop list item the user last selected. OnMainItemBuy and OnTrainingBuy cast it to
	/// UIShopItem, and OnDuplicatedSetItemOK reads its data as a SetItemInfo.
	/// </summary>
	protected UIListItem _selectedShopItem;

	public GameMoneyTextMesh _curGameMoney;

	public UpgradeStatsUpdater _curStatsUpdater;

	protected TrainingPointTextMesh _curTrainingPoint;

	/// <summary>
	/// Ad gate shared by OnResultRetry and OnResultNext. It is true only between showing the ad and
	/// the ad panel's callback, so an ad shown for one of them also lets the other through once.
	/// </summary>
	protected bool _showAD;

	/// <summary>
	/// Read from SaveData once in Start and not read again, so a change to the saved option takes
	/// effect only after the component is created again.
	/// </summary>
	protected bool _invertWeavingKey;

	/// <summary>
	/// Armed by OnTitleContinue and cleared by the next AutoEventCheck, whatever that check does.
	/// </summary>
	protected bool _autoEventCheck;

	public UIMainMenuPanel MenuPanel;

	public UIPanelBase _PopupBgPanel;

	/// <summary>
	/// The one popup opened through BeginPopup, or null. EndPopup clears it, and OnBackButton,
	/// UnloadRuntimePanels and BroadcastMessageToCurrentPanel read it.
	/// </summary>
	protected UIPanelBase _CurrentPopup;

	/// <summary>
	/// League id chosen by the league menu entries: leagues[0] or leagues[1] from Constants, or the
	/// event league's current league id.
	/// </summary>
	protected string _SelectedLeague;

	protected UIPanelBase _panelRegisterName;

	protected UIPanelBase _panelRegisterCountry;

	protected UIPanelBase _popupBuyCoinBoost;

	protected UIPanelBase _popupBuyXpBoost;

	protected UIPanelBase _popupBuyCoin;

	protected UIPanelBase _popupBuyCash;

	/// <summary>
	/// Panel recorded by GotoStore for OnShopItemBack to bring back. An empty or null value means
	/// no panel is restored.
	/// </summary>
	protected string prevPanelName;

	/// <summary>
	/// Mode that OnShopItemBack returns to. It falls back to MENU once it has been used.
	/// </summary>
	protected GameModeID prevMode;

	/// <summary>
	/// Last event history received, kept so resumeEventHistroyResult can show it again.
	/// </summary>
	protected EventService.EventHistoryResult _eventHistoryResult;

	public UIPanelBase mainMenuPanel
	{
		get
		{
			return _mainMenuPanel;
		}
	}

	public FightResultUI fightResult
	{
		get
		{
			return _FightResult;
		}
	}

	public FightResultNextUI fightResultNext
	{
		get
		{
			return _FightResultNext;
		}
	}

	public RankingUI rankingUI
	{
		get
		{
			return _RankingUI;
		}
	}

	public RankingUI EventLeagueRankingUI
	{
		get
		{
			return _EventLeagueRankingUI;
		}
	}

	public WorldSeriesUI worldSeriesUI
	{
		get
		{
			return _WorldSeriesUI;
		}
	}

	public RegisterUI registerUI
	{
		get
		{
			return _RegisterUI;
		}
	}

	public MatchInfoUI matchExhibition
	{
		get
		{
			return _matchExhibition;
		}
	}

	public MatchInfoUI matchCareer
	{
		get
		{
			return _matchCareer;
		}
	}

	public MainStatsUI mainStatsUI
	{
		get
		{
			return _mainStatsUI;
		}
	}

	public UIListItem selectedShopItem
	{
		get
		{
			return _selectedShopItem;
		}
		set
		{
			_selectedShopItem = value;
		}
	}

	public GameMoneyTextMesh curGameMoneyText
	{
		get
		{
			return _curGameMoney;
		}
		set
		{
			_curGameMoney = value;
		}
	}

	public UpgradeStatsUpdater curStatsUpdater
	{
		get
		{
			return _curStatsUpdater;
		}
		set
		{
			_curStatsUpdater = value;
		}
	}

	public TrainingPointTextMesh curTrainingPoint
	{
		get
		{
			return _curTrainingPoint;
		}
		set
		{
			_curTrainingPoint = value;
		}
	}

	/// <summary>
	/// The popup most recently opened through BeginPopup, or null once EndPopup has run.
	/// </summary>
	public UIPanelBase currentPopup
	{
		get
		{
			return _CurrentPopup;
		}
	}

	/// <summary>
	/// Each read goes through GetRuntimePanel, so the first access creates the panel and later
	/// reads return the cached one.
	/// </summary>
	public UIPanelBase panelRegisterName
	{
		get
		{
			return GetRuntimePanel("PanelPlayerName");
		}
	}

	/// <summary>
	/// Loaded on first read from the PanelPlayerCountry resource, like panelRegisterName.
	/// </summary>
	public UIPanelBase panelRegisterCountry
	{
		get
		{
			return GetRuntimePanel("PanelPlayerCountry");
		}
	}

	public string selectedLeague
	{
		get
		{
			return _SelectedLeague;
		}
	}

	/// <summary>
	/// The manager's current main panel, which is separate from any popup shown over it.
	/// </summary>
	public UIPanelBase CurPanel
	{
		get
		{
			return _uiPanelManager.CurrentPanel;
		}
	}

	/// <summary>
	/// text must not be null, because its Length is read directly. A maxLength larger than the text
	/// returns the text unchanged.
	/// </summary>
	public static string AdjustTextMaxLength(string text, int maxLength)
	{
		// Text longer than the limit is cut and ".." is appended. With limit 5, "Champion" becomes
		// "Champ..", which is 7 characters, so the result can exceed maxLength by two.
		return (text.Length <= maxLength) ? text : (text.Substring(0, maxLength) + "..");
	}

	/// <summary>
	/// Instantiates the prefab that ResourceManager holds for the tag as a child of the
	/// UIPanelManager object. It returns null when no resource has that tag, and the cast to
	/// GameObject throws if the resource is another kind of object.
	/// </summary>
	public static GameObject CreateFromResource(string tag)
	{
		GameObject resource = (GameObject)ResourceManager.instance.FindResourceWithTag(tag);
		if (null != resource)
		{
			GameObject gameObject = UIPanelManager.instance.gameObject;
			return CommonAction.CreateGameObjectAndAttach(resource, gameObject);
		}
		return null;
	}

	public static void SetPanelProgressValue(Transform panelTM, string uiName, float value)
	{
		// This overload goes through the six-argument version, so the start is 0, the value is the
		// target, and both delay and duration are 0. The value is therefore applied immediately.
		SetPanelProgressValue(panelTM, uiName, 0f, value, 0f, 0f);
	}

	/// <summary>
	/// With a positive duration and a Scheduler present, each bar animates from its current value
	/// to the target. Otherwise the target is set at once. The delay is ignored in the immediate
	/// path.
	/// </summary>
	public static void SetPanelProgressValue(Transform panelTM, string uiName, float value, float delay, float duration)
	{
		// A missing child makes the call do nothing. Otherwise every UIProgressBar on that child
		// is updated, not just the first.
		Transform transform = panelTM.Find(uiName);
		if (!(transform == null))
		{
			Component[] components = transform.GetComponents(typeof(UIProgressBar));
			// The immediate path is taken when the duration is zero or negative, or when no
			// Scheduler exists.
			if (!(0f < duration) || !(null != Scheduler.instance))
			{
				Component[] array = components;
				foreach (Component component in array)
				{
					UIProgressBar uIProgressBar = (UIProgressBar)component;
					uIProgressBar.Value = value;
				}
				return;
			}
			Scheduler instance = Scheduler.instance;
			Component[] progressBars = components;
			foreach (Component progressComponent in progressBars)
			{
				UIProgressBar progressBar = (UIProgressBar)progressComponent;
				// The start is each bar's own current value, so bars at different fills all move
				// to the same target. A bar at 0.3 heading for 0.9 gets a delta of 0.6.
				SetProgressBarValue operation = new SetProgressBarValue(progressBar, progressBar.Value, value - progressBar.Value, 0, -1);
				instance.AddPeriodOperation(operation, delay, duration);
			}
		}
	}

	/// <summary>
	/// Unlike the five-argument overload, every bar starts from the given start value rather than
	/// from its current value, so a bar can jump to start when the animation begins.
	/// </summary>
	public static void SetPanelProgressValue(Transform panelTM, string uiName, float start, float value, float delay, float duration)
	{
		Transform transform = panelTM.Find(uiName);
		if (!(transform == null))
		{
			Component[] components = transform.GetComponents(typeof(UIProgressBar));
			// In the immediate path, start is ignored as well as delay, and every bar is set
			// straight to value.
			if (!(0f < duration) || !(null != Scheduler.instance))
			{
				Component[] array = components;
				foreach (Component component in array)
				{
					UIProgressBar uIProgressBar = (UIProgressBar)component;
					uIProgressBar.Value = value;
				}
				return;
			}
			Scheduler instance = Scheduler.instance;
			Component[] progressBars = components;
			foreach (Component progressComponent in progressBars)
			{
				UIProgressBar progressBar = (UIProgressBar)progressComponent;
				// The operation receives a start and a delta. For start 0.2 and value 0.8 the
				// delta is 0.6.
				SetProgressBarValue operation = new SetProgressBarValue(progressBar, start, value - start, 0, -1);
				instance.AddPeriodOperation(operation, delay, duration);
			}
		}
	}

	/// <summary>
	/// Sets the text of every TextMesh on the named child. A missing child is ignored.
	/// </summary>
	public static void SetPanelText(Transform panelTM, string uiName, string strText)
	{
		Transform transform = panelTM.Find(uiName);
		if (!(null == transform))
		{
			Component[] components = transform.GetComponents(typeof(TextMesh));
			Component[] array = components;
			foreach (Component component in array)
			{
				TextMesh textMesh = (TextMesh)component;
				textMesh.text = strText;
			}
		}
	}

	/// <summary>
	/// Creates a panel from its resource tag the first time it is asked for, then returns the
	/// cached instance. A panel that fails to load is not cached, so it is tried again on the next
	/// call. The result is null if the resource is missing.
	/// </summary>
	public UIPanelBase GetRuntimePanel(string name)
	{
		UIPanelBase value = null;
		if (!runtimePanels.TryGetValue(name, out value))
		{
			// The cache is missed only for names never loaded, or names that failed to load or
			// were removed by UnloadRuntimePanels.
			GameObject gameObject = CreateFromResource(name);
			if (null != gameObject)
			{
				// The prefab must carry a UIPanelBase component, because the next line uses the
				// result without a null check.
				value = gameObject.GetComponent<UIPanelBase>();
				// The GameObject is renamed to the cache key so that UIPanelManager.BringIn(name)
				// can find it.
				value.name = name;
				runtimePanels.Add(name, value);
				// This AddChild is matched by the RemoveChild in UnloadRuntimePanels before the
				// object is destroyed.
				UIPanelManager.instance.AddChild(gameObject);
			}
		}
		return value;
	}

	/// <summary>
	/// Creates the panel on first use, then brings it in by name. Nothing happens if the resource
	/// cannot be loaded.
	/// </summary>
	public void BringInRuntimePanel(string panelName)
	{
		UIPanelBase runtimePanel = GetRuntimePanel(panelName);
		if (!(null == runtimePanel))
		{
			UIPanelManager.instance.BringIn(panelName);
		}
	}

	/// <summary>
	/// Brings in an existing panel object. A null panel is ignored.
	/// </summary>
	public void BringInRuntimePanel(UIPanelBase panel)
	{
		if (!(panel == null))
		{
			UIPanelManager.instance.BringIn(panel);
		}
	}

	/// <summary>
	/// The panel is created before the mode change so GameManager.ChangeMode can be given its name.
	/// The rename sets again the name GetRuntimePanel gave the panel when it was created. If
	/// loading fails, the mode does not change.
	/// </summary>
	public void ChangeModeWithRuntimePanel(GameModeID mode, string panelName)
	{
		UIPanelBase runtimePanel = GetRuntimePanel(panelName);
		if (!(null == runtimePanel))
		{
			runtimePanel.name = panelName;
			GameManager.instance.ChangeMode(mode, panelName);
		}
	}

	/// <summary>
	/// Panels that are the current popup or the current main panel are kept and stay in the cache.
	/// Every other runtime panel is detached, destroyed and removed from the cache.
	/// </summary>
	public void UnloadRuntimePanels()
	{
		List<string> list = new List<string>();
		UIPanelBase currentPanel = UIPanelManager.instance.CurrentPanel;
		foreach (KeyValuePair<string, UIPanelBase> runtimePanel in runtimePanels)
		{
			// Panels are compared by reference with the popup and the main panel, so a cached
			// panel that is open in either role is skipped here.
			if (!(_CurrentPopup == runtimePanel.Value) && !(currentPanel == runtimePanel.Value))
			{
				list.Add(runtimePanel.Key);
				GameObject gameObject = runtimePanel.Value.gameObject;
				// RemoveChild undoes the AddChild made in GetRuntimePanel before the object is
				// destroyed.
				UIPanelManager.instance.RemoveChild(gameObject);
				UnityEngine.Object.Destroy(gameObject);
			}
		}
		// If nothing is kept, the whole cache is cleared in one call instead of removing keys one
		// by one.
		if (list.Count == runtimePanels.Count)
		{
			runtimePanels.Clear();
			return;
		}
		// Keys are removed after the enumeration loop, because changing the dictionary while
		// enumerating it would throw.
		foreach (string item in list)
		{
			runtimePanels.Remove(item);
		}
	}

	/// <summary>
	/// The static purchase events are subscribed here and released in OnDisable, so a disabled
	/// handler does not receive purchase callbacks.
	/// </summary>
	private void Start()
	{
		// Start runs once per component, so the subscriptions below are made only once, even if
		// the handler is later disabled and enabled again.
		_invertWeavingKey = SaveData.GetInvertWeavingKey();
		PurchaseManager.sPurchaseSuccessful += OnInAppPurchaseSuccessful;
		PurchaseManager.sPurchaseFailed += OnInAppPurchaseFailed;
		PurchaseManager.sPurchaseCancelled += OnInAppPurchaseCancelled;
	}

	private void OnDisable()
	{
		// After this runs, an enabled handler gets no purchase callbacks, because Start does not
		// subscribe again.
		PurchaseManager.sPurchaseSuccessful -= OnInAppPurchaseSuccessful;
		PurchaseManager.sPurchaseFailed -= OnInAppPurchaseFailed;
		PurchaseManager.sPurchaseCancelled -= OnInAppPurchaseCancelled;
	}

	/// <summary>
	/// Hides objects by scaling them to zero rather than deactivating them, so they stay active and
	/// their scripts keep running.
	/// </summary>
	private void HideByTag(string tag)
	{
		GameObject[] array = GameObject.FindGameObjectsWithTag(tag);
		GameObject[] taggedObjects = array;
		foreach (GameObject gameObject in taggedObjects)
		{
			gameObject.transform.localScale = Vector3.zero;
		}
	}

	/// <summary>
	/// The static instance is set in Awake so that other scripts can use it from their Start
	/// methods.
	/// </summary>
	private void Awake()
	{
		instance = this;
		// Objects tagged iOS are hidden only in play mode.
		if (Application.isPlaying)
		{
			HideByTag("iOS");
		}
		if (SaveData.IsPaidApp())
		{
			CommonAction.SafeDestroyWithTag("RemoveOnPaidVer");
		}
		// If the PlayMakerGUI object and its component both exist, their FSM state labels are
		// turned off.
		GameObject gameObject = GameObject.Find("PlayMakerGUI");
		if (null != gameObject)
		{
			PlayMakerGUI component = gameObject.GetComponent<PlayMakerGUI>();
			if (null != component)
			{
				component.drawStateLabels = false;
			}
		}
		// Objects tagged EditorOnly are destroyed on every start.
		CommonAction.SafeDestroyWithTag("EditorOnly");
	}

	private void OnMegaPunch()
	{
		GameManager.instance.DoMegaPunch();
	}

	/// <summary>
	/// The invert option swaps which jab button weaves to which side.
	/// </summary>
	private void OnLeftJab()
	{
		// With the invert option set, the left jab passes false instead of true.
		if (_invertWeavingKey)
		{
			GameManager.instance.DoWeaving(false);
		}
		else
		{
			GameManager.instance.DoWeaving(true);
		}
	}

	private void OnRightJab()
	{
		// Mirror of OnLeftJab: without inversion, the right jab weaves with false.
		if (_invertWeavingKey)
		{
			GameManager.instance.DoWeaving(true);
		}
		else
		{
			GameManager.instance.DoWeaving(false);
		}
	}

	private void OnLeftHook()
	{
	}

	private void OnLeftUppercut()
	{
	}

	private void OnRightHook()
	{
	}

	private void OnLeftHookDown()
	{
		_downedHookLeft = true;
	}

	private void OnLeftHookUp()
	{
		_downedHookLeft = false;
	}

	private void OnRightHookDown()
	{
		_downedHookRight = true;
	}

	private void OnRightHookUp()
	{
		_downedHookRight = false;
	}

	private void OnRightUppercut()
	{
	}

	private void OnResultRetry()
	{
		// Audience flashes and in-game effects are cleared on both passes, before the ad gate is
		// checked.
		AudienceManager.instance.StopFlashes();
		CommonAction.SafeDestroyWithTag("InGameEffect");
		// The first Retry without a paid app shows an ad and sets _showAD. The ad panel calls this
		// method again, and that second call clears the flag and performs the retry.
		if (SaveData.IsPaidApp() || _showAD)
		{
			_showAD = false;
			// The game mode refreshes its UI before OnRetryMatch restarts the match.
			GameManager.instance.curGameMode.ShowHideUI();
			GameManager.instance.curGameMode.OnRetryMatch();
		}
		else
		{
			_showAD = true;
			_adPanel.Begin(this, "OnResultRetry");
		}
	}

	private void OnResultScoreAnimEnd()
	{
		GameManager.instance.curGameMode.OnResultScoreAnimEnd();
	}

	/// <summary>
	/// When opened from a result screen, the store returns to the management mode rather than back
	/// into the match, and no previous panel is recorded.
	/// </summary>
	public void GotoStoreOnResult()
	{
		// For example, a store opened from a career result returns to CAREER_MANAGE, and one from
		// an event league result returns to EVENT_MANAGE. Any other mode is kept.
		GameModeID gameModeID = GameManager.instance.curGameMode.modeID;
		if (gameModeID == GameModeID.CAREER)
		{
			gameModeID = GameModeID.CAREER_MANAGE;
		}
		if (gameModeID == GameModeID.EVENT_LEAGUE)
		{
			gameModeID = GameModeID.EVENT_MANAGE;
		}
		GotoStore(gameModeID, string.Empty);
	}

	/// <summary>
	/// Records the current mode and main panel so that OnShopItemBack can return to them, then
	/// opens the shop-select popup.
	/// </summary>
	public void GotoStore()
	{
		// CurrentPanel must not be null, because its name is read without a check.
		GotoStore(GameManager.instance.curGameMode.modeID, UIPanelManager.instance.CurrentPanel.name);
	}

	/// <summary>
	/// Records the current mode and main panel like GotoStore(), but brings in the skill shop panel
	/// instead of the shop-select popup.
	/// </summary>
	public void GotoStore(string NextPanel)
	{
		GotoStore(GameManager.instance.curGameMode.modeID, UIPanelManager.instance.CurrentPanel.name, NextPanel);
	}

	protected void GotoStore(GameModeID mode, string panel)
	{
		prevMode = mode;
		prevPanelName = panel;
		// EndPopup runs first so that any open popup is dismissed and BeginPopup then opens the
		// shop-select popup with a fresh background.
		EndPopup();
		UIPanelBase runtimePanel = GetRuntimePanel("Panel_Popup_ShopSelect");
		BeginPopup(runtimePanel);
		Debug.Log(string.Format("GotoStore : {0} - {1}", mode.ToString(), panel));
	}

	protected void GotoStore(GameModeID mode, string PrevPanel, string Nextpanel)
	{
		prevMode = mode;
		prevPanelName = PrevPanel;
		// Any open popup is closed before the skill shop panel comes in as a main panel.
		EndPopup();
		BringInShopSkillPanel();
		Debug.Log(string.Format("GotoStore : {0} - {1}", mode.ToString(), PrevPanel));
	}

	/// <summary>
	/// Same ad gate as OnResultRetry: every other call in the free app goes through the ad panel
	/// first.
	/// </summary>
	public void OnResultNext()
	{
		if (SaveData.IsPaidApp() || _showAD)
		{
			_showAD = false;
			// The game mode moves on only on the pass that clears the flag, or at once in the paid
			// app.
			GameManager.instance.curGameMode.OnResultNext();
		}
		else
		{
			_showAD = true;
			_adPanel.Begin(this, "OnResultNext");
		}
	}

	/// <summary>
	/// Shows the full-version purchase popup. In the paid app OnPopupFullVer shows nothing.
	/// </summary>
	public void OnFreeAppLimit(GameModeID mode)
	{
		OnPopupFullVer();
	}

	public void OnMainItem()
	{
		// The first call shows a one-time help message whose OK button calls OnMainItem again.
		// That call and later ones open the shop-select popup.
		if (!PopupHelp("Costume", StringTable.StringId.StartupTip_Mode_CostumeStore, OnMainItem))
		{
			UIPanelBase runtimePanel = GetRuntimePanel("Panel_Popup_ShopSelect");
			BeginPopup(runtimePanel);
		}
	}

	public void OnEnterGachaShop()
	{
		// Any open popup is closed before the mode change.
		EndPopup();
		GameManager.instance.ChangeMode(GameModeID.GACHA);
	}

	private void OnEnterCostumeShop()
	{
		EndPopup();
		FlurryHelper.OnSelectMode(FlurryHelper.eGameMode.MODE_COSTUME_SHOP);
		GameManager.instance.ChangeMode(GameModeID.SHOP);
	}

	public void PurchaseLevelUp()
	{
		GameManager.instance.PurchaseLevelUp();
	}

	public void OnMainItemBuy()
	{
		// With nothing selected, the buy request is only logged and dropped.
		if (null == selectedShopItem)
		{
			Debug.Log("No Selected Item");
			return;
		}
		// The selection must be a UIShopItem, or the cast throws.
		UIShopItem uIShopItem = (UIShopItem)selectedShopItem;
		GameManager.instance.BuyItem(uIShopItem.itemInfo);
	}

	/// <summary>
	/// minLevel fills the first placeholder of the localized text. Yes leads to PopupLevelUp, which
	/// may show the max-level message instead, and No closes the popup.
	/// </summary>
	public void OnShopItemLevelLimit(int minLevel)
	{
		UIMessageBox instance = UIMessageBox.instance;
		if (null == instance)
		{
			return;
		}
		string item = StringTable.instance.GetItem(StringTable.StringId.Shop_ItemLevelLmit);
		string message = string.Format(item, minLevel);
		instance.Begin(PopupLevelUp, EndPopup, string.Empty, message, UIMessageBox.MessageType.YESNO);
	}

	public void OnShopSkillMaxLevel()
	{
		UIMessageBox instance = UIMessageBox.instance;
		if (!(null == instance))
		{
			string item = StringTable.instance.GetItem(StringTable.StringId.Shop_Skill_MaxLevel);
			instance.Begin(string.Empty, item);
		}
	}

	/// <summary>
	/// Yes switches to the training panel in menu mode, and No closes the popup.
	/// </summary>
	public void OnShopSkillStatusLimit()
	{
		UIMessageBox instance = UIMessageBox.instance;
		if (!(null == instance))
		{
			string item = StringTable.instance.GetItem(StringTable.StringId.Shop_Skill_StatusLimit);
			instance.Begin(OnShopSkillStatusLimitYes, OnShopSkillStatusLimitNo, string.Empty, item, UIMessageBox.MessageType.YESNO);
		}
	}

	public void OnShopSkillStatusLimitYes()
	{
		ChangeModeWithRuntimePanel(GameModeID.MENU, "Panel_Main_Play_Career_Training");
	}

	public void OnShopSkillStatusLimitNo()
	{
		EndPopup();
	}

	public void OnInAppPurchaseSuccessful(PurchaseItemData item)
	{
		// The current panel and any open popup receive OnPurchaseSuccess through the static
		// handler before the success box appears.
		instance.BroadcastMessageToCurrentPanel("OnPurchaseSuccess");
		string message = StringTable.instance.GetItem(StringTable.StringId.Shop_InAppPurchase_Success);
		UIMessageBox.instance.Begin(string.Empty, message);
	}

	/// <summary>
	/// msg is shown as it is, as the body of a plain message box with no title.
	/// </summary>
	public void OnInAppPurchaseFailed(string msg)
	{
		UIMessageBox.instance.Begin(string.Empty, msg);
	}

	/// <summary>
	/// A cancelled purchase only closes the current popup and shows no message.
	/// </summary>
	public void OnInAppPurchaseCancelled()
	{
		EndPopup();
	}

	public void OnBuySkillSuccess()
	{
		// SendMessage reaches only the current panel's own GameObject, not its children or an open
		// popup, unlike BroadcastMessageToCurrentPanel.
		UIPanelBase currentPanel = _uiPanelManager.CurrentPanel;
		if (null != currentPanel)
		{
			currentPanel.SendMessage("OnPurchaseSuccess", SendMessageOptions.DontRequireReceiver);
		}
		UIMessageBox instance = UIMessageBox.instance;
		if (null != instance)
		{
			string item = StringTable.instance.GetItem(StringTable.StringId.Shop_Success);
			instance.Begin(null, null, string.Empty, item, UIMessageBox.MessageType.OK);
		}
	}

	/// <summary>
	/// Yes opens the skill shop, and No goes back to the skill selection popup.
	/// </summary>
	public void OnSelectSkillUntrained()
	{
		UIMessageBox instance = UIMessageBox.instance;
		if (null != instance)
		{
			string item = StringTable.instance.GetItem(StringTable.StringId.Common_SelectSkill_Untrained);
			instance.Begin(OnPopupSelectSkillUntrainedYes, OnPopupSelectSkillUntrainedNo, string.Empty, item, UIMessageBox.MessageType.YESNO);
		}
	}

	public void OnPopupSelectSkillUntrainedYes()
	{
		GotoStore("Panel_Main_Shop_Skill");
		BringInShopSkillPanel();
	}

	public void OnPopupSelectSkillUntrainedNo()
	{
		PopupSkillSelect();
	}

	public void OnAlreadyPurchased()
	{
		UIMessageBox instance = UIMessageBox.instance;
		if (!(null == instance))
		{
			instance.Begin(StringTable.StringId.Shop_AlreadyPurchased);
		}
	}

	/// <summary>
	/// OK buys the set again through OnDuplicatedSetItemOK, and Cancel closes the popup.
	/// </summary>
	public void OnDuplicatedSetItem()
	{
		UIMessageBox instance = UIMessageBox.instance;
		if (!(null == instance))
		{
			string item = StringTable.instance.GetItem(StringTable.StringId.Shop_DuplicatedSetItem);
			instance.Begin(OnDuplicatedSetItemOK, OnDuplicatedSetItemCancel, string.Empty, item, UIMessageBox.MessageType.OKCANCEL);
		}
	}

	public void OnDuplicatedSetItemOK()
	{
		// With no selection, or data that is not a SetItemInfo, the result is null and the popup
		// just closes.
		SetItemInfo setItemInfo = ((!(null == selectedShopItem)) ? (selectedShopItem.data as SetItemInfo) : null);
		if (setItemInfo == null)
		{
			EndPopup();
		}
		else
		{
			// The extra true is passed only on this confirmed path. OnMainItemBuy calls BuyItem
			// without it.
			GameManager.instance.BuyItem(setItemInfo, true);
		}
	}

	public void OnDuplicatedSetItemCancel()
	{
		EndPopup();
	}

	public void OnNotAvailableItem()
	{
		UIMessageBox instance = UIMessageBox.instance;
		if (!(null == instance))
		{
			instance.Begin(StringTable.StringId.Shop_NotAvailableItem);
		}
	}

	public void OnOnlyForSetItem()
	{
		UIMessageBox instance = UIMessageBox.instance;
		if (!(null == instance))
		{
			instance.Begin(StringTable.StringId.Shop_SetOnly_POP_Desc);
		}
	}

	/// <summary>
	/// cash picks the currency: true offers the cash store and false the coin store. No goes back
	/// through the message box's own BringInPrevPanel.
	/// </summary>
	public void OnNotEnoughMoney(bool cash)
	{
		UIMessageBox instance = UIMessageBox.instance;
		if (null == instance)
		{
			return;
		}
		if (cash)
		{
			string item = StringTable.instance.GetItem(StringTable.StringId.Shop_NotEnoughCash);
			instance.Begin(PopupBuyCash, instance.BringInPrevPanel, string.Empty, item, UIMessageBox.MessageType.YESNO);
		}
		else
		{
			string moneyMessage = StringTable.instance.GetItem(StringTable.StringId.Shop_NotEnoughMoney);
			instance.Begin(PopupBuyCoins, instance.BringInPrevPanel, string.Empty, moneyMessage, UIMessageBox.MessageType.YESNO);
		}
	}

	/// <summary>
	/// Maps to the cash branch of OnNotEnoughMoney.
	/// </summary>
	public void OnNotEnoughTallenor()
	{
		OnNotEnoughMoney(true);
	}

	/// <summary>
	/// Maps to the coin branch of OnNotEnoughMoney.
	/// </summary>
	public void OnNotEnoughCoin()
	{
		OnNotEnoughMoney(false);
	}

	public void OnBoughtBoost()
	{
		// Open panels are told about the purchase before the success message appears.
		BroadcastMessageToCurrentPanel("OnPurchaseSuccess");
		UIMessageBox instance = UIMessageBox.instance;
		if (null != instance)
		{
			instance.Begin(StringTable.StringId.Shop_Success);
		}
	}

	public void OnBoughtItem()
	{
		BroadcastMessageToCurrentPanel("OnPurchaseSuccess");
		UIMessageBox instance = UIMessageBox.instance;
		if (null == instance)
		{
			return;
		}
		string item = StringTable.instance.GetItem(StringTable.StringId.Shop_Success);
		// When achievements have completed, OK starts showing them one by one. Otherwise OK lets
		// the current game mode check its notices.
		if (GameManager.instance.hasCompleteAchievements)
		{
			instance.Begin(PopupAchievementComplete, null, string.Empty, item, UIMessageBox.MessageType.OK);
		}
		else
		{
			instance.Begin(GameManager.instance.curGameMode.CheckPopupNotice, null, string.Empty, item, UIMessageBox.MessageType.OK);
		}
	}

	public void OnTrainingBuy()
	{
		// Same guard as OnMainItemBuy: with no selection nothing is trained.
		if (null == selectedShopItem)
		{
			Debug.Log("No Selected Item");
			return;
		}
		// The selection must be a UIShopItem, or the cast throws.
		UIShopItem uIShopItem = (UIShopItem)selectedShopItem;
		GameManager.instance.Train(uIShopItem.itemInfo);
	}

	public void OnTrainingNotAvailable()
	{
		UIMessageBox instance = UIMessageBox.instance;
		if (!(null == instance))
		{
			instance.Begin(StringTable.StringId.Training_NotAvailable);
		}
	}

	public void OnTrainingLimit(bool total)
	{
		UIMessageBox instance = UIMessageBox.instance;
		if (null == instance)
		{
			return;
		}
		string message = string.Empty;
		// total selects the overall-limit text, formatted with Constants._trainLimitTotal.
		// Otherwise the plain limit text is shown without formatting.
		message = ((!total) ? StringTable.instance.GetItem(StringTable.StringId.Training_LimitOver) : string.Format(StringTable.instance.GetItem(StringTable.StringId.Training_TotalLimitOver), Constants.instance._trainLimitTotal));
		instance.Begin(string.Empty, message);
	}

	public void OnTrainingSuccess(StatUpgradeInfo before, StatUpgradeInfo after)
	{
		if (null != curTrainingPoint)
		{
			curTrainingPoint.Refresh();
		}
		// CurrentPanel must exist. This SendMessage requires a receiver, so Unity logs an error if
		// the panel has no OnTrainingSuccess method.
		UIPanelManager.instance.CurrentPanel.SendMessage("OnTrainingSuccess");
		// Stat-change text effects are staggered one second apart. Stats that did not change, and
		// stats without an effect prefab, do not use a slot.
		float num = 0f;
		float intervalSec = 1f;
		Scheduler instance = Scheduler.instance;
		// Visits every stat type from HEALTH up to, but not including, MAX, which relies on the
		// enum values being consecutive.
		for (StatUpgradeInfo.Type type = StatUpgradeInfo.Type.HEALTH; type < StatUpgradeInfo.Type.MAX; type++)
		{
			int value = before.GetValue(type);
			int afterValue = after.GetValue(type);
			if (value == afterValue)
			{
				continue;
			}
			GameObject effectPrefab = Constants.instance.textEffectsTraining.GetValue(type);
			if (!(null == effectPrefab))
			{
				// The text receives the signed change, so HEALTH going from 10 to 13 passes 3 and
				// a drop passes a negative number. If two stats change, their effects start at 0
				// and 1 seconds.
				string text = GameEventHandler.GetTrainingResultString(type, afterValue - value);
				TextEffectOperation op = new TextEffectOperation(effectPrefab, Constants.instance.guiCamera, text, false);
				instance.AddOperation(op, num);
				num += intervalSec;
			}
		}
	}

	public void OnStatusUpgrade()
	{
		// Unlike OnTrainingSuccess, this message reaches the whole current panel hierarchy and any
		// open popup.
		BroadcastMessageToCurrentPanel("OnStatusUpgrade");
	}

	/// <summary>
	/// Shows a one-time help message keyed as "ShowHelp/&lt;name&gt;" and marks it as seen before
	/// showing it. It returns true when the message was shown, in which case the caller should
	/// stop. The OK button calls func, which normally re-enters the caller so that it proceeds on
	/// the second pass.
	/// </summary>
	public bool PopupHelp(string helpName, StringTable.StringId helpString, UIMessageBox.Func1 func)
	{
		// For helpName Costume the key is ShowHelp/Costume. Each key is shown once per save,
		// however many places use it.
		string text = string.Format("ShowHelp/{0}", helpName);
		int eventCount = SaveData.GetEventCount(text);
		if (0 < eventCount)
		{
			return false;
		}
		SaveData.SetEventCount(text, 1);
		string item = StringTable.instance.GetItem(helpString);
		// The message type is OK, and func runs when the player confirms. EndPopup is passed as
		// the second callback.
		UIMessageBox.instance.Begin(func, EndPopup, string.Empty, item, UIMessageBox.MessageType.OK);
		return true;
	}

	/// <summary>
	/// Same as the overload above, but takes ready-made text. CheckLeagueHelpPopup uses it to pass
	/// a message that already has the league name in it.
	/// </summary>
	public bool PopupHelp(string helpName, string helpString, UIMessageBox.Func1 func)
	{
		string text = string.Format("ShowHelp/{0}", helpName);
		int eventCount = SaveData.GetEventCount(text);
		if (0 < eventCount)
		{
			return false;
		}
		SaveData.SetEventCount(text, 1);
		UIMessageBox.instance.Begin(func, EndPopup, string.Empty, helpString, UIMessageBox.MessageType.OK);
		return true;
	}

	private void OnMainPlay()
	{
		// Association data is reloaded, if it exists, before the play panel is shown.
		if (GameManager.theAssociation != null)
		{
			GameManager.theAssociation.Load();
		}
		BringInPlayPanel();
	}

	private void OnMenuQuickMatch()
	{
		// A help tip is shown on the first visit. Its OK button calls this method again, which
		// then records the mode selection and switches mode.
		if (!PopupHelp("ArcadeMode", StringTable.StringId.StartupTip_Mode_Arcade, OnMenuQuickMatch))
		{
			FlurryHelper.OnSelectMode(FlurryHelper.eGameMode.MODE_ARCADE);
			GameManager.instance.ChangeMode(GameModeID.QUICK_MATCH);
		}
	}

	public void OnMenuPubMode()
	{
		if (!PopupHelp("GraveyardMode", StringTable.StringId.StartupTip_Mode_Graveyard, OnMenuPubMode))
		{
			FlurryHelper.OnSelectMode(FlurryHelper.eGameMode.MODE_ZOMBIE);
			ChangeModeWithRuntimePanel(GameModeID.PUB_MODE, "Panel_Main_Play_Zombie");
		}
	}

	public void OnMenuPubModeEnableGameCenter()
	{
		// Game Center is turned on before the mode is entered again. That call may still show the
		// one-time help first.
		EndPopup();
		SaveData.EnableGameCenter(true);
		OnMenuPubMode();
	}

	public void OnMenuShopSkill()
	{
		if (!PopupHelp("Skill", StringTable.StringId.StartupTip_Mode_SkillStore, OnMenuShopSkill))
		{
			FlurryHelper.OnSelectMode(FlurryHelper.eGameMode.MODE_SKILL_SHOP);
			ChangeModeWithRuntimePanel(GameModeID.MENU, "Panel_Main_Shop_Skill");
			// RequestRalratiaGift runs one second later through Invoke by method name, so renaming
			// that method breaks the delayed call.
			Invoke("RequestRalratiaGift", 1f);
		}
	}

	public void OnMenuTraining()
	{
		if (!PopupHelp("Training", StringTable.StringId.StartupTip_Mode_TrainingCenter, OnMenuTraining))
		{
			FlurryHelper.OnSelectMode(FlurryHelper.eGameMode.MODE_TRAINING);
			ChangeModeWithRuntimePanel(GameModeID.MENU, "Panel_Main_Play_Career_Training");
			// Same delayed request as OnMenuShopSkill.
			Invoke("RequestRalratiaGift", 1f);
		}
	}

	private void RequestRalratiaGift()
	{
		RalratiaHelper.requestRalratiaGift();
	}

	/// <summary>
	/// Returns to the mode and panel recorded by GotoStore. The saved panel is used only once, and
	/// prevMode falls back to MENU.
	/// </summary>
	public void OnShopItemBack()
	{
		// From the menu mode the menu is restored directly, and prevPanelName and prevMode are
		// left as they are.
		if (prevMode == GameModeID.MENU)
		{
			GameManager.instance.ChangeToMenuMode();
			return;
		}
		// The mode is switched before the saved panel is brought in, so that panel is shown over
		// the new mode.
		GameManager.instance.SelectMode(prevMode);
		if (!string.IsNullOrEmpty(prevPanelName))
		{
			UIPanelManager.instance.BringIn(prevPanelName);
			prevPanelName = string.Empty;
		}
		prevMode = GameModeID.MENU;
	}

	public void OnEventLeague(int level)
	{
		EventLeagueManager eventLeagueManager = GameManager.eventLeagueManager;
		// A new event league is started only when none is in progress or the current one has
		// finished. Otherwise the existing league simply resumes.
		if (!(eventLeagueManager.leagueName != string.Empty) || (bool)eventLeagueManager.finished)
		{
			_SelectedLeague = GameManager.eventLeagueManager.CurrentLeague.LeagueID;
			GameManager.instance.NewEventLeague(_SelectedLeague, level);
		}
		// Event league mode is entered in both cases.
		OnEventLeagueStart();
	}

	public void OnEventLeagueStart()
	{
		FlurryHelper.OnSelectMode(FlurryHelper.eGameMode.MODE_EVENT_LEAGUE);
		GameManager.instance.ChangeToEventLeagueMode();
	}

	public void OnMenuEventLeagueSelect()
	{
		EventLeagueManager eventLeagueManager = GameManager.eventLeagueManager;
		// A pending champion reward takes priority and sends the player to the gacha mode before
		// any other league check.
		string text = SaveData.GetChampionReward();
		// A null reward means no champion reward is pending.
		if (text != null)
		{
			GameManager.instance.EventRewardToGacha = true;
			GameManager.instance.EventRewardToGachaID = text;
			GameManager.instance.ChangeMode(GameModeID.GACHA);
			return;
		}
		if (eventLeagueManager.RewardData != null)
		{
			// instance is the static handler, which is this object after Awake. The cast requires
			// the loaded panel to be a UIPopupDailyEventReward.
			UIPopupDailyEventReward uIPopupDailyEventReward = (UIPopupDailyEventReward)instance.GetRuntimePanel("Panel_Popup_DailyEvent_Reward");
			string resourcePath;
			// A reward type other than GOLD, STAR or ITEM grants nothing here, but the popup still
			// opens.
			switch (eventLeagueManager.RewardData.RewardType)
			{
			case "GOLD":
			{
				uIPopupDailyEventReward.setRewardData(EndEventLeagueRewardPopup, StringTable.instance.GetItem(StringTable.StringId.UIText_EventLeague_LastLeagueRewardTitle), string.Empty, string.Format(StringTable.instance.GetItem(StringTable.StringId.UIText_EventLeague_LastLeagueReward), eventLeagueManager.RewardData.RewardValue.ToString() + "GOLD"), Constants.instance.GoldIcon, true);
				int coin = SaveData.GetCoin();
				// The reward is added to the balance when the popup is opened, not when it is
				// closed. ResetReward is called later in EndEventLeagueRewardPopup.
				SaveData.SetCoin(coin + eventLeagueManager.RewardData.RewardValue);
				break;
			}
			case "STAR":
			{
				uIPopupDailyEventReward.setRewardData(EndEventLeagueRewardPopup, StringTable.instance.GetItem(StringTable.StringId.UIText_EventLeague_LastLeagueRewardTitle), string.Empty, string.Format(StringTable.instance.GetItem(StringTable.StringId.UIText_EventLeague_LastLeagueReward), eventLeagueManager.RewardData.RewardValue.ToString() + "STAR"), Constants.instance.StarIcon, true);
				int tallenor = SaveData.GetTallenor();
				SaveData.SetTallenor(tallenor + eventLeagueManager.RewardData.RewardValue);
				break;
			}
			case "ITEM":
				// For ITEM, RewardValue is an item id looked up in ShopData, and that item is
				// marked as purchased.
				ShopItemInfo itemInfo = ShopData.instance.GetItemInfo(eventLeagueManager.RewardData.RewardValue);
				resourcePath = itemInfo._iconFileName;
				uIPopupDailyEventReward.setRewardData(EndEventLeagueRewardPopup, StringTable.instance.GetItem(StringTable.StringId.UIText_EventLeague_LastLeagueRewardTitle), string.Empty, string.Format(StringTable.instance.GetItem(StringTable.StringId.UIText_EventLeague_LastLeagueReward), itemInfo.displayName), itemInfo.GetIconImagePrefab(), true);
				SaveData.SetItemPurchased(itemInfo.itemID, true);
				break;
			}
			instance.BeginPopup(uIPopupDailyEventReward);
		}
		else if (eventLeagueManager.CurrentLeague == null)
		{
			UIMessageBox.instance.Begin(StringTable.instance.GetItem(StringTable.StringId.UIText_EventLeague_Notice_NoLeague_Title), StringTable.instance.GetItem(StringTable.StringId.UIText_EventLeague_Notice_NoLeague_Detail));
		}
		else
		{
			UIPanelBase runtimePanel = GetRuntimePanel("Panel_PopUp_EventLeague");
			BeginPopup(runtimePanel);
		}
	}

	private void EndEventLeagueRewardPopup()
	{
		EventLeagueManager eventLeagueManager = GameManager.eventLeagueManager;
		EndPopup();
		UIPanelBase currentPanel = UIPanelManager.instance.CurrentPanel;
		if (null != currentPanel)
		{
			// Experience bars and text updaters on the current panel are refreshed at once, so the
			// new balance shows right after the popup closes.
			UIExpBarUpdater[] componentsInChildren = currentPanel.GetComponentsInChildren<UIExpBarUpdater>();
			UIExpBarUpdater[] array = componentsInChildren;
			foreach (UIExpBarUpdater uIExpBarUpdater in array)
			{
				uIExpBarUpdater.RefreshImmediately();
			}
			UITextUpdater[] textUpdaters = currentPanel.GetComponentsInChildren<UITextUpdater>();
			UITextUpdater[] textUpdaterArray = textUpdaters;
			foreach (UITextUpdater uITextUpdater in textUpdaterArray)
			{
				uITextUpdater.Refresh();
			}
		}
		// The reward is cleared after the popup closes and the visible counters are refreshed, so
		// reopening the menu does not grant it again.
		eventLeagueManager.ResetReward();
		MenuPanel.OnceUpdateName();
	}

	public void OnMenuSilverLeague()
	{
		// Uses the first configured league. With no league in progress the new-league popup opens,
		// otherwise the current league resumes in league mode.
		_SelectedLeague = Constants.instance.leagues[0].id;
		if (GameManager.leagueManager.leagueID == string.Empty)
		{
			OnLeagueNew();
		}
		else
		{
			GameManager.instance.ChangeToLeagueMode();
		}
	}

	public void OnMenuLeagueInfo()
	{
		if (IsEventLeagueMode())
		{
			UIPanelBase runtimePanel = GetRuntimePanel("Panel_PopUp_EventLeague");
			BeginPopup(runtimePanel);
		}
		else
		{
			UIPopupLeagueAward.instance.Begin(GameManager.leagueManager);
		}
	}

	/// <summary>
	/// Only the first league with a pending unlock notice is announced per call. It returns false
	/// after showing that notice, so the caller stops and resumes from the help popup's OK button.
	/// </summary>
	public bool CheckLeagueHelpPopup()
	{
		LeagueInfo[] leagues = Constants.instance.leagues;
		foreach (LeagueInfo leagueInfo in leagues)
		{
			if (SaveData.GetNoticeNew(leagueInfo.id))
			{
				string text = string.Format(StringTable.instance.GetItem(StringTable.StringId.WorldSeries_LeagueUnlocked), leagueInfo.displayName);
				Debug.Log("helpstring : " + text);
				// The help key is the league id, so each unlock message is shown once. If that
				// help was already seen, nothing is shown, but the flags are still cleared and
				// false is returned, so the caller stops this time and goes on the next time.
				PopupHelp(leagueInfo.id, text, OnMenuLeagueSelect);
				SaveData.SetNoticeNew(leagueInfo.id, false);
				SaveData.SetNoticeNew("LeagueMode", false);
				return false;
			}
		}
		return true;
	}

	public void OnMenuLeagueSelect()
	{
		// Stops while a league-unlock notice is pending. The help popup's OK button calls this
		// method again.
		if (!CheckLeagueHelpPopup())
		{
			return;
		}
		LeagueManager leagueManager = GameManager.leagueManager;
		// With no league, or a finished one, the league selection popup opens. A league that is
		// still running with an id other than SilverLeague or GoldLeague leads to no action.
		if (leagueManager.leagueID == string.Empty || (bool)leagueManager.finished)
		{
			UIPanelBase runtimePanel = GetRuntimePanel("Panel_Popup_LeagueSelect");
			BeginPopup(runtimePanel);
		}
		else if (leagueManager.leagueID == "SilverLeague")
		{
			OnMenuSilverLeague();
		}
		else if (leagueManager.leagueID == "GoldLeague")
		{
			OnMenuGoldLeague();
		}
	}

	public void OnMenuGoldLeague()
	{
		// Uses the second configured league and otherwise behaves like OnMenuSilverLeague.
		_SelectedLeague = Constants.instance.leagues[1].id;
		if (GameManager.leagueManager.leagueID == string.Empty)
		{
			OnLeagueNew();
		}
		else
		{
			GameManager.instance.ChangeToLeagueMode();
		}
	}

	/// <summary>
	/// Returns true after switching to award mode, which tells the caller that the award flow has
	/// taken over.
	/// </summary>
	public bool CheckLeagueAwarding()
	{
		LeagueManager leagueManager = GameManager.leagueManager;
		if (leagueManager.isAwarding)
		{
			GameManager.instance.ChangeToAwardMode();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns false at the first blocker: the free-app limit on career, or the first locked league
	/// in Constants order, which gets its locked message. True requires every configured league to
	/// be unlocked.
	/// </summary>
	public bool CheckLeagueAvailable()
	{
		if (!GameManager.instance.IsPlayable(GameModeID.CAREER))
		{
			OnFreeAppLimit(GameModeID.CAREER);
			return false;
		}
		LeagueInfo[] leagues = Constants.instance.leagues;
		foreach (LeagueInfo leagueInfo in leagues)
		{
			if (!SaveData.GetLeagueUnlocked(leagueInfo.id))
			{
				PopupLeagueLocked(leagueInfo.id);
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns false for a finished league without changing mode. Otherwise it resumes league mode
	/// and returns true.
	/// </summary>
	public bool CheckLeagueContinue()
	{
		LeagueManager leagueManager = GameManager.leagueManager;
		if (leagueManager.finished)
		{
			return false;
		}
		GameManager.instance.ChangeToLeagueMode();
		return true;
	}

	public void PopupLeagueAbandon()
	{
		// The two branches differ in the manager used, the name field shown (name or displayName)
		// and the Yes handler. In both, No only closes the popup.
		if (IsEventLeagueMode())
		{
			EventLeagueManager eventLeagueManager = GameManager.eventLeagueManager;
			UIMessageBox instance = UIMessageBox.instance;
			EndPopup();
			string item = StringTable.instance.GetItem(StringTable.StringId.WorldSeries_AbandonWarning);
			string message = string.Format(item, eventLeagueManager.leagueInfo.name);
			instance.Begin(OnEventLeagueAbandon, EndPopup, string.Empty, message, UIMessageBox.MessageType.YESNO);
		}
		else
		{
			LeagueManager leagueManager = GameManager.leagueManager;
			UIMessageBox messageBox = UIMessageBox.instance;
			EndPopup();
			string warning = StringTable.instance.GetItem(StringTable.StringId.WorldSeries_AbandonWarning);
			string leagueMessage = string.Format(warning, leagueManager.leagueInfo.displayName);
			messageBox.Begin(OnLeagueAbandon, EndPopup, string.Empty, leagueMessage, UIMessageBox.MessageType.YESNO);
		}
	}

	public void PopupLeagueLocked(string id)
	{
		EndPopup();
		// The message names the boxer from leagueInfo.boxerForUnlock, turned into a string-table
		// id and looked up.
		LeagueInfo leagueInfo = Constants.instance.GetLeagueInfo(id);
		string item = StringTable.instance.GetItem(StringTable.StringId.WorldSeries_LockedLeague);
		string stringId = Athlete.EnemyNameToStringId(leagueInfo.boxerForUnlock);
		string message = string.Format(item, StringTable.instance.GetItem(stringId));
		UIMessageBox.instance.Begin(string.Empty, message);
	}

	public void OnLeagueAbandon()
	{
		GameManager.instance.AbandonLeague();
		GameManager.instance.ChangeToMenuMode();
	}

	public void OnEventLeagueAbandon()
	{
		// The event term is refreshed before the event league is abandoned and the menu is shown.
		GameManager.eventLeagueManager.RefreshTerm();
		GameManager.instance.AbandonEventLeague();
		GameManager.instance.ChangeToMenuMode();
	}

	public void PopupLeagueContinue()
	{
		EndPopup();
		string item = StringTable.instance.GetItem(StringTable.StringId.UIText_Pop_Title_ContinueLeague);
		string desc = StringTable.instance.GetItem(StringTable.StringId.UIText_Pop_Desc_ContinueLeague);
		// The text is filled with the current league's name and the display string for its level.
		string message = string.Format(desc, GameManager.leagueManager.leagueName, LeagueManager.GetLeagueLevelString(GameManager.leagueManager.leagueLevel));
		UIMessageBox.instance.Begin(OnPopupLeagueContinueOK, EndPopup, item, message, UIMessageBox.MessageType.YESNO);
	}

	public void OnPopupLeagueContinueOK()
	{
		// The popup is closed before league mode resumes.
		instance.EndPopup();
		GameManager.instance.ChangeToLeagueMode();
	}

	private void OnTryToAbandonLeague()
	{
		EndPopup();
	}

	private void OnAbandonLeague()
	{
		// The league is abandoned after the popup closes. A message box follows only when a league
		// has been selected.
		EndPopup();
		GameManager.instance.AbandonLeague();
		if (_SelectedLeague != null)
		{
			UIMessageBox.instance.Begin(string.Empty, "리그 난이도 선택 팝업을 출력해야 합니다");
		}
	}

	private void OnLeagueContinue()
	{
		EndPopup();
		GameManager.instance.ChangeToLeagueMode();
	}

	private void OnLeagueNew()
	{
		PopupLeagueNew();
	}

	private void PopupLeagueNew()
	{
		// Opens through the popup's own Begin. Nothing happens if the resource is missing or is
		// not a UIPopupPanel, because the as cast then gives null.
		UIPopupPanel uIPopupPanel = GetRuntimePanel("PopupLeagueNew") as UIPopupPanel;
		if (!(null == uIPopupPanel))
		{
			uIPopupPanel.Begin();
		}
	}

	private void OnPopupContinueLeague()
	{
		PopupLeagueContinue();
	}

	public void OnWorldSeriesCure()
	{
		GameManager.instance.CureCondition();
	}

	/// <summary>
	/// result is the string-table id for the outcome text, and OK returns to the world series
	/// panel. If no message box exists, an error is logged and nothing is shown.
	/// </summary>
	public void OnWorldSeriesCureResult(StringTable.StringId result)
	{
		EndPopup();
		UIMessageBox instance = UIMessageBox.instance;
		if (null == instance)
		{
			Debug.LogError("No MessageBox UI");
			return;
		}
		string item = StringTable.instance.GetItem(result);
		instance.Begin(BringInWorldSeriesPanel, null, string.Empty, item, UIMessageBox.MessageType.OK);
	}

	public void BringInWorldSeriesPanel()
	{
		if (GameManager.instance.curGameMode.modeID == GameModeID.EVENT_MANAGE)
		{
			_uiPanelManager.BringIn(_FightResultNext._WorldSeries);
		}
		else
		{
			_uiPanelManager.BringIn(_FightResultNext._WorldSeries);
		}
	}

	public void BringInTitlePanel()
	{
		_uiPanelManager.BringIn("A_Title");
	}

	public void BringInPlayPanel()
	{
		_uiPanelManager.BringIn("Panel_Main_Play");
	}

	public void BringInCornerPanel()
	{
		_uiPanelManager.BringIn("Panel_InGame_Corner");
	}

	public void BringInVsPanel()
	{
		// Rage gauges are shown for each side only when that boxer can rage. Both sides are then
		// synced with their current rage state.
		_uiPanelManager.BringIn(_InGameVS.mainPanel);
		GameManager instance = GameManager.instance;
		Athlete player = instance.player;
		Athlete enemy = instance.enemy;
		GUIEventHandler.instance.ShowRageGauge(player, player.isRagable);
		GUIEventHandler.instance.ShowRageGauge(enemy, enemy.isRagable);
		GUIEventHandler.instance.UpdateRage(player);
		GUIEventHandler.instance.UpdateRage(enemy);
	}

	public void BringInShopSkillPanel()
	{
		BringInRuntimePanel("Panel_Main_Shop_Skill");
	}

	private void OnMatchStart()
	{
		GameManager.instance.curGameMode.OnMatchStart();
	}

	private void OnQuickPlaySelectPrev()
	{
		GameManager.instance.SelectPrevEnemy();
	}

	private void OnQuickPlaySelectNext()
	{
		GameManager.instance.SelectNextEnemy();
	}

	/// <summary>
	/// isMax picks the max-upgrade view, otherwise upgradeCount is shown. The item indicator is
	/// passed as its enum name.
	/// </summary>
	public void ShowUpgradePopup(UIPanelGachaShop.ItemIndicator item, int upgradeCount, bool isMax)
	{
		UIPopupItemUpgrade uIPopupItemUpgrade = GetRuntimePanel("Panel_Popup_ItemUpgrade") as UIPopupItemUpgrade;
		if (!isMax)
		{
			uIPopupItemUpgrade.SetUpgradeStorage(null, item.ToString(), upgradeCount, 0, 1);
		}
		else
		{
			uIPopupItemUpgrade.SetMaxUpgrade(item.ToString(), 0, 1);
		}
		BeginPopup(uIPopupItemUpgrade);
	}

	private void OnDeleteBoxer()
	{
		// Yes deletes the boxer at the current enemy index, and No closes the popup.
		UIMessageBox instance = UIMessageBox.instance;
		if (null != instance)
		{
			string item = StringTable.instance.GetItem(StringTable.StringId.Register_DeletePopup);
			instance.Begin(OnDeleteBoxerOK, EndPopup, string.Empty, item, UIMessageBox.MessageType.YESNO);
		}
	}

	private void OnDeleteBoxerOK()
	{
		UIMessageBox instance = UIMessageBox.instance;
		if (!(null == instance))
		{
			// The boxer is found by name from the current enemy index before anything is deleted.
			string boxerName = GameManager.theAssociation.GetBoxerName(GameManager.instance.curEnemyIndex);
			// The boxer's record is fully removed only when the boxer has no league entry.
			// Otherwise Delete receives false.
			bool isRemove = GameManager.leagueManager.GetEntryByName(boxerName) == null;
			GameManager.theAssociation.Delete(boxerName, isRemove);
			GameManager.instance.SelectEnemy(GameManager.instance.curEnemyIndex);
			string item = StringTable.instance.GetItem(StringTable.StringId.Register_DeleteSuccess);
			string message = string.Format(item, boxerName);
			instance.Begin(string.Empty, message);
		}
	}

	private void OnPopupCareerNewYes()
	{
		EndPopup();
		if (_SelectedLeague != null)
		{
			UIMessageBox.instance.Begin(string.Empty, "리그 난이도 선택 팝업을 출력합니다");
		}
	}

	public void BringLeaguePanel()
	{
		// The ranking is updated before the panel is shown.
		UIRankingPanel panel = instance.rankingUI.panel;
		panel.UpdateRanking();
		_uiPanelManager.BringIn(panel);
	}

	private void OnPopupCareerNewNo()
	{
		EndPopup();
		// Closing the popup returns to the world series league selection panel.
		UIPanel leagueSelectPanel = instance.worldSeriesUI.leagueSelectPanel;
		UIPanelManager.instance.BringIn(leagueSelectPanel);
	}

	public void OnPopupLevelStatus()
	{
	}

	public void OnPopupAchievementCompleteOK()
	{
		// Completed achievements are cleared and the game is ended before the achievement panel is
		// brought in.
		EndPopup();
		GameManager.instance.achievementManager.ClearCompletes();
		GameManager.instance.EndGame();
		_uiPanelManager.BringIn("Panel_Main_Achievement");
	}

	private void OnLeagueNextMatch()
	{
		// Both league kinds check in the same order: award, then the cure warning, then the next
		// match. The event branch also refreshes the term after entering award mode.
		if (IsEventLeagueMode())
		{
			if ((bool)GameManager.eventLeagueManager.isAwarding)
			{
				GameManager.instance.SelectMode(GameModeID.EVENT_AWARD);
				GameManager.eventLeagueManager.RefreshTerm();
			}
			else if (GameManager.eventLeagueManager.isNeedCure)
			{
				PopupCureWarning();
			}
			else
			{
				GameManager.instance.SelectMode(GameModeID.EVENT_LEAGUE);
			}
		}
		else if (GameManager.leagueManager.isAwarding)
		{
			GameManager.instance.SelectMode(GameModeID.AWARD);
		}
		else if (GameManager.leagueManager.isNeedCure)
		{
			PopupCureWarning();
		}
		else
		{
			GameManager.instance.SelectMode(GameModeID.CAREER);
		}
	}

	private void OnEventLeagueNextMatch()
	{
	}

	private void OnQuickMatchBack()
	{
		GameManager.instance.SelectMode(GameModeID.MENU);
	}

	private void OnZombieMatchBack()
	{
		GameManager.instance.SelectMode(GameModeID.MENU);
	}

	private void OnLeagueNextMatchBack()
	{
		// Back from the next-match screen goes to the management mode of whichever league kind is
		// running.
		if (IsEventLeagueMode())
		{
			GameManager.instance.SelectMode(GameModeID.EVENT_MANAGE);
		}
		else
		{
			GameManager.instance.SelectMode(GameModeID.CAREER_MANAGE);
		}
	}

	private void OnEventLeagueNextMatchBack()
	{
		GameManager.instance.SelectMode(GameModeID.EVENT_MANAGE);
	}

	private void OnWorldSeriesMenuBack()
	{
		GameManager.instance.SelectMode(GameModeID.MENU);
	}

	private bool IsEventLeagueMode()
	{
		// True in the event league match mode and its management mode. Every other mode counts as
		// not being in an event league.
		if (GameManager.instance.curGameMode.modeID == GameModeID.EVENT_LEAGUE || GameManager.instance.curGameMode.modeID == GameModeID.EVENT_MANAGE)
		{
			return true;
		}
		return false;
	}

	public void OnMenuStats()
	{
		ChangeModeWithRuntimePanel(GameModeID.MENU, "Panel_Main_Stats");
	}

	public void OnMainBoxerReg()
	{
		// The one-time help comes first. Only after it has been confirmed is the free-app limit
		// checked for registration.
		if (!PopupHelp("Challenger", StringTable.StringId.StartupTip_Mode_ChallangerCreate, OnMainBoxerReg))
		{
			GameModeID gameModeID = GameModeID.REGISTER;
			if (!GameManager.instance.IsPlayable(gameModeID))
			{
				OnFreeAppLimit(gameModeID);
				return;
			}
			FlurryHelper.OnSelectMode(FlurryHelper.eGameMode.MODE_REGISTER);
			GameManager.instance.ChangeMode(gameModeID);
		}
	}

	public void OnMainBoxerRegBack()
	{
		GameManager.instance.ChangeMode(GameModeID.MENU);
	}

	/// <summary>
	/// The checks run in a fixed order and report only the first failure: format, minimum length,
	/// maximum length, then name conflict.
	/// </summary>
	public void OnRegisterNameNext(string name)
	{
		BoxerAssociation theAssociation = GameManager.theAssociation;
		if (theAssociation == null)
		{
			Debug.Log("No Association!!!");
		}
		else if (!GameManager.IsAvailableNameFormat(name))
		{
			OnRegisterInvalidFormatName();
		}
		else if (name.Length < Constants.ID_MIN)
		{
			OnRegisterNameTooShort();
		}
		else if (name.Length > Constants.ID_MAX)
		{
			OnRegisterNameTooLong();
		}
		else if (!theAssociation.IsAvailableName(name))
		{
			OnRegisterNameConflict();
		}
		else
		{
			// On success, the name is kept in the static RegisterMode.boxerName until
			// OnRegisterBoxer and OnPopupRegisterBoxerYes read it. Random stats are rolled before
			// the skin panel is shown.
			RegisterMode.boxerName = name;
			GameManager.instance.RandomEnemyStats();
			BringInBoxerSkinPanel();
		}
	}

	public void PopupRegisterBoxer()
	{
		string message = string.Empty;
		string item = string.Empty;
		int registrationFee = GameManager.theAssociation.registrationFee;
		// A fee of 0 uses the free-registration text instead of formatting the fee amount.
		message = ((registrationFee != 0) ? string.Format(StringTable.instance.GetItem(StringTable.StringId.Register_Confirm), registrationFee) : StringTable.instance.GetItem(StringTable.StringId.Register_ConfirmForFree));
		// The title stays empty. OK registers the stored name and Cancel closes the popup.
		UIMessageBox.instance.Begin(OnPopupRegisterBoxerYes, OnPopupRegisterBoxerNo, item, message, UIMessageBox.MessageType.OKCANCEL);
	}

	public void OnPopupRegisterBoxerYes()
	{
		// Registers the name stored earlier by OnRegisterNameNext.
		GameManager.instance.RegisterBoxer(RegisterMode.boxerName);
	}

	public void OnPopupRegisterBoxerNo()
	{
		EndPopup();
	}

	public void OnRegisterBoxer()
	{
		// The stored name goes through the same checks, in the same order, before the fee check.
		string boxerName = RegisterMode.boxerName;
		BoxerAssociation theAssociation = GameManager.theAssociation;
		if (theAssociation == null)
		{
			Debug.Log("No Association!!!");
			return;
		}
		if (!GameManager.IsAvailableNameFormat(boxerName))
		{
			OnRegisterInvalidFormatName();
			return;
		}
		if (boxerName.Length < Constants.ID_MIN)
		{
			OnRegisterNameTooShort();
			return;
		}
		if (boxerName.Length > Constants.ID_MAX)
		{
			OnRegisterNameTooLong();
			return;
		}
		if (!theAssociation.IsAvailableName(boxerName))
		{
			OnRegisterNameConflict();
			return;
		}
		// Registration needs the fee in cash (tallenor). If the player is short, the buy-cash prompt
		// is shown instead of the confirmation.
		int tallenor = SaveData.GetTallenor();
		int registrationFee = theAssociation.registrationFee;
		// With 30 tallenor and a fee of 50 the buy-cash prompt appears. At exactly 50 the
		// confirmation is shown.
		if (tallenor < registrationFee)
		{
			OnNotEnoughMoney(true);
		}
		else
		{
			PopupRegisterBoxer();
		}
	}

	public void OnRegisterBoxerSuccess()
	{
		// The registration panel is dismissed before the game mode checks its notices.
		UIPanelManager.instance.Dismiss();
		GameManager.instance.curGameMode.CheckPopupNotice();
	}

	private void OnMenuOption()
	{
		ChangeModeWithRuntimePanel(GameModeID.MENU, "Panel_Main_Option");
	}

	public void UpdateHealthGauge(Athlete boxer)
	{
		// The player is drawn on the 1P bars and any other boxer on the 2P bars.
		bool flag = GameManager.instance.IsPlayer(boxer);
		UIProgressBar uIProgressBar = ((!flag) ? _InGameVS.dp2P : _InGameVS.dp1P);
		UIProgressBar hpBar = ((!flag) ? _InGameVS.hp2P : _InGameVS.hp1P);
		// The DP bar is scaled against maxHP as well, not against a separate DP maximum.
		if (boxer.curDP == 0f)
		{
			uIProgressBar.Value = 0f;
		}
		else
		{
			// A non-zero value is clamped to at least one pixel of bar width, so a nearly empty
			// gauge still shows a sliver. For example, a 200-pixel bar has a floor of 0.005. Only
			// an exact zero draws as empty.
			uIProgressBar.Value = Mathf.Max(1f / (float)uIProgressBar.width, boxer.curDP / boxer.maxHP);
		}
		if (boxer.curHP == 0f)
		{
			hpBar.Value = 0f;
		}
		else
		{
			// For HP 50 of 200 on a 100-pixel bar, the value is max(0.01, 0.25), which is 0.25.
			hpBar.Value = Mathf.Max(1f / (float)hpBar.width, boxer.curHP / boxer.maxHP);
		}
	}

	public void ShowSuperArmorGauge(Athlete boxer, bool show)
	{
		bool flag = GameManager.instance.IsPlayer(boxer);
		// The player uses the 1P armor bar and any other boxer the 2P bar.
		UIProgressBar uIProgressBar = ((!flag) ? _InGameVS._armor2P : _InGameVS._armor1P);
		if (show)
		{
			UIProgressBar hpBar = ((!flag) ? _InGameVS._hp2P : _InGameVS._hp1P);
			// The armor bar starts at the current HP fill so the two bars line up when the armor
			// is shown.
			uIProgressBar.Value = hpBar.Value;
		}
		else
		{
			uIProgressBar.Value = 0f;
		}
		uIProgressBar.Hide(!show);
	}

	public void UpdateRage(Athlete boxer)
	{
		bool flag = GameManager.instance.IsPlayer(boxer);
		UIRageGauge uIRageGauge = ((!flag) ? _InGameVS.rage2P : _InGameVS.rage1P);
		// Only the player has a mega punch button. For the enemy it is null and is skipped.
		UIMegaPunchButton uIMegaPunchButton = ((!flag) ? null : _InGameVS.megaPunch);
		if (null != uIRageGauge)
		{
			uIRageGauge.Rage(boxer.isRage);
		}
		if (null != uIMegaPunchButton)
		{
			uIMegaPunchButton.Show(boxer.isMegaPunchActive);
		}
	}

	public void UpdateRageGauge(Athlete boxer)
	{
		bool flag = GameManager.instance.IsPlayer(boxer);
		UIRageGauge uIRageGauge = ((!flag) ? _InGameVS.rage2P : _InGameVS.rage1P);
		// Copies the boxer's rage amount to the gauge on its side.
		uIRageGauge.Value = boxer.rageGauge;
	}

	public void ShowRageGauge(Athlete boxer, bool show)
	{
		bool flag = GameManager.instance.IsPlayer(boxer);
		UIRageGauge uIRageGauge = ((!flag) ? _InGameVS.rage2P : _InGameVS.rage1P);
		// Shows or hides the gauge on the boxer's side. BringInVsPanel calls this with each
		// boxer's isRagable.
		uIRageGauge.Show(show);
	}

	public void UpdateGameMoneyText()
	{
		if (null == _uiPanelManager.CurrentPanel)
		{
			return;
		}
		// Only active money texts are refreshed, because GetComponentsInChildren skips inactive
		// objects by default.
		GameMoneyTextMesh[] componentsInChildren = _uiPanelManager.CurrentPanel.gameObject.GetComponentsInChildren<GameMoneyTextMesh>();
		GameMoneyTextMesh[] array = componentsInChildren;
		foreach (GameMoneyTextMesh gameMoneyTextMesh in array)
		{
			gameMoneyTextMesh.Refresh();
		}
	}

	/// <summary>
	/// A null or empty country code falls back to the "wd" animation. Country codes are lowercased
	/// to match animation names.
	/// </summary>
	public static void SetFlagCountry(PackedSprite flag, string country)
	{
		if (null != flag)
		{
			// A null flag is ignored. For a country of BR the animation played is br.
			flag.PlayAnim((country != null && 0 != country.Length) ? country.ToLower() : "wd");
		}
	}

	public void OnInPreparation()
	{
		UIMessageBox.instance.Begin(StringTable.StringId.Common_InPreparation);
	}

	public void ShowResultNextPanel()
	{
		GameManager.instance.curGameMode.ShowResultNextPanel();
	}

	public void SkipGameResult()
	{
		GameManager.instance.curGameMode.SkipGameResult();
	}

	public void ShowResultPanel(bool win)
	{
		FightResultUI nextPanel = _FightResult;
		// The current panel is dismissed, then the win or lose prefab and the three score prefabs
		// are spawned. The game mode decides whether the retry button shows for this outcome.
		UIPanelManager.instance.Dismiss();
		GameObject prefab = ((!win) ? nextPanel.lose : nextPanel.win);
		CommonAction.CreateGameObjectAutoAttach(prefab);
		CommonAction.CreateGameObjectAutoAttach(nextPanel.offenseScore);
		CommonAction.CreateGameObjectAutoAttach(nextPanel.defenseScore);
		CommonAction.CreateGameObjectAutoAttach(nextPanel.bonusScore);
		GameManager.instance.curGameMode.ShowHideRetryButton(nextPanel.retryButton, win);
	}

	/// <summary>
	/// Sets both the active state of the hierarchy and the renderer state found under it to show. A
	/// null root is ignored.
	/// </summary>
	public void ShowHideInputControlls(Transform groupRoot, bool show)
	{
		if (!(null == groupRoot))
		{
			if (null != groupRoot.gameObject)
			{
				groupRoot.gameObject.SetActiveRecursively(show);
			}
			Renderer[] componentsInChildren = groupRoot.GetComponentsInChildren<Renderer>();
			Renderer[] array = componentsInChildren;
			foreach (Renderer renderer in array)
			{
				renderer.enabled = show;
			}
		}
	}

	public void ShowPauseButton(bool show)
	{
		if (!(null == _InGameVS.pauseButton))
		{
			// Hides the button by scaling it to zero, as HideByTag does, so it stays active.
			_InGameVS.pauseButton.transform.localScale = ((!show) ? Vector3.zero : Vector3.one);
		}
	}

	public void OnProposePaidAppOK()
	{
		EndPopup();
	}

	public void OnPurchaseLevelUpMaxLimit()
	{
		// Shown by PopupLevelUp when the level is already at the maximum.
		UIMessageBox.instance.Begin(StringTable.StringId.Shop_MaxLevelLimit);
	}

	public void OnPurchaseLevelUpSuccess()
	{
		// Tells the current panel and any open popup that a level-up purchase succeeded.
		BroadcastMessageToCurrentPanel("OnPurchaseLevelUpSuccess");
	}

	public void RecommendSetItem()
	{
		string item = StringTable.instance.GetItem(StringTable.StringId.Shop_SetItem_Recommend);
		// Yes sends the current panel to the set item, and No asks whether to buy just the part.
		UIMessageBox.instance.Begin(OnRecommendSetItemYes, OnRecommendSetItemNo, string.Empty, item, UIMessageBox.MessageType.YESNO);
	}

	public void OnRecommendSetItemYes()
	{
		EndPopup();
		BroadcastMessageToCurrentPanel("OnShortcutSetItem");
	}

	public void OnRecommendSetItemNo()
	{
		string item = StringTable.instance.GetItem(StringTable.StringId.Shop_SetItem_JustPart_Popup);
		// Yes tells the panels to buy the part, and No closes the popup.
		UIMessageBox.instance.Begin(OnBuyPartSetItemOK, instance.EndPopup, string.Empty, item, UIMessageBox.MessageType.YESNO);
	}

	public void OnBuyPartSetItemOK()
	{
		EndPopup();
		BroadcastMessageToCurrentPanel("OnBuyPartSetItemOK");
	}

	public void BeginPopup(UIPanelBase panel)
	{
		// Always shows the popup background.
		BeginPopup(panel, true);
	}

	/// <summary>
	/// Only one popup is active at a time. Opening a different popup dismisses the previous one,
	/// while opening the same panel again only replays the background transition and the notice.
	/// </summary>
	public void BeginPopup(UIPanelBase panel, bool showBG)
	{
		if (null != _PopupBgPanel)
		{
			// With showBG false, the background is dismissed even if an earlier popup had shown
			// it.
			if (showBG)
			{
				_PopupBgPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
				_PopupBgPanel.gameObject.SetActiveRecursively(true);
			}
			else
			{
				_PopupBgPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
			}
		}
		// A null panel still updates the background and notifies the main panel, and leaves any
		// current popup open.
		if (!(null == panel) && _CurrentPopup != panel)
		{
			if (null != _CurrentPopup)
			{
				_CurrentPopup.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
			}
			panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
			panel.gameObject.SetActiveRecursively(true);
			// The new popup becomes the one that EndPopup, OnBackButton and
			// BroadcastMessageToCurrentPanel act on.
			_CurrentPopup = panel;
		}
		if (null != UIPanelManager.instance.CurrentPanel)
		{
			// The main panel is notified on every call, including when the popup itself did not
			// change.
			UIPanelManager.instance.CurrentPanel.SendMessage("OnBeginPopup", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The background is always dismissed and the popup reference cleared, so calling this with no
	/// popup open is harmless and still sends OnEndPopup.
	/// </summary>
	public void EndPopup()
	{
		if (null != _PopupBgPanel)
		{
			_PopupBgPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
		}
		if (null != _CurrentPopup)
		{
			_CurrentPopup.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
			_CurrentPopup = null;
		}
		if (null != UIPanelManager.instance.CurrentPanel)
		{
			UIPanelManager.instance.CurrentPanel.SendMessage("OnEndPopup", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void OnPopupFullVer()
	{
		// In the paid app nothing is shown.
		if (!SaveData.IsPaidApp())
		{
			BeginPopup(_popupBuyFull);
		}
	}

	public void PopupBuyCoins()
	{
		// Each of these buy popups opens its cached runtime panel through BeginPopup. If the
		// resource is missing, nothing is shown.
		UIPanelBase runtimePanel = GetRuntimePanel("PopupGetCoin");
		if (!(null == runtimePanel))
		{
			BeginPopup(runtimePanel);
		}
	}

	public void PopupBuyCash()
	{
		UIPanelBase runtimePanel = GetRuntimePanel("PopupGetCash");
		if (!(null == runtimePanel))
		{
			BeginPopup(runtimePanel);
		}
	}

	public void PopupBuyCoinBoost()
	{
		UIPanelBase runtimePanel = GetRuntimePanel("PopupBoostCoin");
		if (!(null == runtimePanel))
		{
			BeginPopup(runtimePanel);
		}
	}

	public void PopupBuyXpBoost()
	{
		UIPanelBase runtimePanel = GetRuntimePanel("PopupBoostXp");
		if (!(null == runtimePanel))
		{
			BeginPopup(runtimePanel);
		}
	}

	public void PopupHospital()
	{
		UIPopupHospital.instance.Begin();
	}

	public void PopupStatus()
	{
		// After the status popup, CheckPopupNotice is called on the current game mode by method
		// name.
		PopupLevelStatus(GameManager.instance.curGameMode, "CheckPopupNotice");
	}

	public void PopupSkillSelect()
	{
		UIPanelBase runtimePanel = GetRuntimePanel("PopupSkillSelect");
		if (!(null == runtimePanel))
		{
			BeginPopup(runtimePanel);
		}
	}

	public void PopupSkillUpgrade(SkillAttribute skill)
	{
		// Opens through the popup's own Begin with the skill. Nothing happens if the resource is
		// missing or has another panel type.
		UIPopupSkillUpgrade uIPopupSkillUpgrade = GetRuntimePanel("PopupSkillUpgrade") as UIPopupSkillUpgrade;
		if (!(null == uIPopupSkillUpgrade))
		{
			uIPopupSkillUpgrade.Begin(skill);
		}
	}

	public void PopupLevelStatus(MonoBehaviour scriptWithMethodToInvoke, string methodToInvoke)
	{
		UIPopupStatus uIPopupStatus = GetRuntimePanel("PopupStatusUpgrade") as UIPopupStatus;
		if (!(null == uIPopupStatus))
		{
			// The object and method name are stored on the popup before it opens, so the popup can
			// call the method by name later.
			uIPopupStatus.scriptWithMethodToInvoke = scriptWithMethodToInvoke;
			uIPopupStatus.methodToInvoke = methodToInvoke;
			BeginPopup(uIPopupStatus);
		}
	}

	public void PopupAdvProVer()
	{
		UIMessageBox.instance.Begin("TEST", "프로버전을 사세요");
	}

	public void PopupAchievementComplete()
	{
		// Uses EndPopup on this handler as the continuation, so the popup closes once there is
		// nothing left to show.
		PopupAchievementComplete(this, "EndPopup");
	}

	/// <summary>
	/// Shows completed achievements one at a time. When the queue is empty, the given continuation
	/// method is invoked directly instead.
	/// </summary>
	public void PopupAchievementComplete(MonoBehaviour scriptWithMethodToInvoke, string methodToInvoke)
	{
		AchievementData achievementData = GameManager.instance.achievementManager.DequeueComplete();
		if (achievementData == null)
		{
			// The continuation is skipped when the object is null or the method name is empty. A
			// null methodToInvoke with a non-null object throws on Length.
			if (null != scriptWithMethodToInvoke && 0 < methodToInvoke.Length)
			{
				scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
			}
			return;
		}
		UIPopupAchievementComplete uIPopupAchievementComplete = GetRuntimePanel("PopupAchievementComplete") as UIPopupAchievementComplete;
		if (null != uIPopupAchievementComplete)
		{
			// The dequeued achievement and the continuation are handed to the popup together.
			uIPopupAchievementComplete.Begin(achievementData, scriptWithMethodToInvoke, methodToInvoke);
		}
	}

	public void PopupAchievementDesc(AchievementData achievement)
	{
		// A null achievement is ignored, as is a missing or mistyped popup resource.
		if (achievement != null)
		{
			UIPopupAchievementInfo uIPopupAchievementInfo = GetRuntimePanel("PopupAchievement") as UIPopupAchievementInfo;
			if (!(null == uIPopupAchievementInfo))
			{
				uIPopupAchievementInfo.Begin(achievement);
			}
		}
	}

	/// <summary>
	/// At or above the maximum level, the level-up purchase popup is replaced by the max-level
	/// message.
	/// </summary>
	public void PopupLevelUp()
	{
		if (SaveData.GetLevel() >= Constants.instance.maxLevel)
		{
			OnPurchaseLevelUpMaxLimit();
			return;
		}
		UIPanelBase runtimePanel = GetRuntimePanel("PopupGetLevel");
		if (!(null == runtimePanel))
		{
			BeginPopup(runtimePanel);
		}
	}

	public void PopupUnlockedSkills(SkillAttribute skill, MonoBehaviour scriptWithMethodToInvoke, string methodToInvoke)
	{
		UIPopupSkillUnlocked uIPopupSkillUnlocked = GetRuntimePanel("PopupUnlockedSkills") as UIPopupSkillUnlocked;
		if (!(null == uIPopupSkillUnlocked))
		{
			// The skill and the continuation go to the popup's Begin. A missing resource shows
			// nothing.
			uIPopupSkillUnlocked.Begin(skill, scriptWithMethodToInvoke, methodToInvoke);
		}
	}

	public void PopupUnlockedItems(MonoBehaviour scriptWithMethodToInvoke, string methodToInvoke)
	{
		UIPopupUnlockedItems uIPopupUnlockedItems = GetRuntimePanel("PopupUnlockedItems") as UIPopupUnlockedItems;
		if (!(null == uIPopupUnlockedItems))
		{
			uIPopupUnlockedItems.Begin(scriptWithMethodToInvoke, methodToInvoke);
		}
	}

	public void PopupCureWarning()
	{
		UIMessageBox instance = UIMessageBox.instance;
		string style = string.Empty;
		string item = StringTable.instance.GetItem(StringTable.StringId.WorldSeries_CureWarning);
		// Yes opens the hospital, and No goes on to the next match without a cure.
		instance.Begin(onPopupCureWarningYes, onPopupCureWarningNo, style, item, UIMessageBox.MessageType.YESNO);
	}

	public void onPopupCureWarningYes()
	{
		PopupHospital();
	}

	public void onPopupCureWarningNo()
	{
		// Mode names are compared as strings here, while IsEventLeagueMode compares mode IDs.
		if (GameManager.instance.curGameMode.modeName.Equals("EVENT_MANAGE") || GameManager.instance.curGameMode.modeName.Equals("EVENT_LEAGUE"))
		{
			GameManager.instance.SelectMode(GameModeID.EVENT_LEAGUE);
		}
		else
		{
			GameManager.instance.SelectMode(GameModeID.CAREER);
		}
	}

	public void PopupPlayerRegisterSuccess()
	{
		UIPanelManager.instance.Dismiss();
		string item = StringTable.instance.GetItem(StringTable.StringId.Common_PlayerRegisterSuccess);
		// OK calls OnPlayerRegisterSuccess, which closes the popup and sends continue to the game
		// FSM.
		UIMessageBox.instance.Begin(OnPlayerRegisterSuccess, null, string.Empty, item, UIMessageBox.MessageType.OK);
	}

	public void PopupEnableGameCenter(bool register)
	{
		UIMessageBox instance = UIMessageBox.instance;
		// The current panel is dismissed before the question is asked. Either answer marks it as
		// asked and then shows the registration success.
		UIPanelManager.instance.Dismiss();
		string item = StringTable.instance.GetItem(StringTable.StringId.Common_Popup_EnableGameCenter);
		UIMessageBox.Func1 yescallBack = OnRegisterGameCenterEnable;
		UIMessageBox.Func1 nocallBack = OnRegisterGameCenterDisable;
		instance.Begin(yescallBack, nocallBack, string.Empty, item, UIMessageBox.MessageType.YESNO);
	}

	public void OnRegisterGameCenterEnable()
	{
		// The UseGameCenter count is set to 1 only when it is still 0, so it records that the
		// question was answered at least once.
		if (SaveData.GetEventCount("UseGameCenter") == 0)
		{
			SaveData.SetEventCount("UseGameCenter", 1);
		}
		SaveData.EnableGameCenter(true);
		PopupPlayerRegisterSuccess();
	}

	public void OnRegisterGameCenterDisable()
	{
		if (SaveData.GetEventCount("UseGameCenter") == 0)
		{
			SaveData.SetEventCount("UseGameCenter", 1);
		}
		// Declining still completes player registration, with Game Center turned off.
		SaveData.EnableGameCenter(false);
		PopupPlayerRegisterSuccess();
	}

	public void BringInPlayerCountrySelectPanel()
	{
		// The country panel is created on first use through the panelRegisterCountry property.
		UIPanelManager.instance.BringIn(panelRegisterCountry);
	}

	public void BringInPlayerNamePanel()
	{
		UIPanelManager.instance.BringIn(panelRegisterName);
	}

	public void BringInGachaPanel()
	{
		BringInRuntimePanel("Panel_Main_Gacha");
	}

	public void BringInShopPanel()
	{
		BringInRuntimePanel("Panel_Main_Item");
	}

	public void BringInBoxerFacePanel()
	{
		BringInRuntimePanel("Panel_Main_Play_Boxer_Registration");
	}

	public void BringInBoxerNamePanel()
	{
		BringInRuntimePanel("Panel_Main_Play_Boxer_Registration_Name");
	}

	public void BringInBoxerSkinPanel()
	{
		BringInRuntimePanel("Panel_Main_Play_Boxer_Registration_Skin");
	}

	public void OnTitleContinue()
	{
		// Clears held input axes and arms the one-time event status check that AutoEventCheck
		// runs.
		Input.ResetInputAxes();
		_autoEventCheck = true;
	}

	public void PopupRegisterPlayer()
	{
		// The news banner is hidden and the current panel dismissed, then OK opens the player-name
		// panel.
		RalratiaHelper.ShowNewsBanner(false);
		UIPanelManager.instance.Dismiss();
		string item = StringTable.instance.GetItem(StringTable.StringId.Common_PlayerRegister);
		UIMessageBox.instance.Begin(instance.BringInPlayerNamePanel, null, string.Empty, item, UIMessageBox.MessageType.OK);
	}

	public void OnRegisterInvalidFormatName()
	{
		UIMessageBox.instance.Begin(StringTable.StringId.Online_InvalidFormatID);
	}

	public void OnPlayerRegisterSuccess()
	{
		EndPopup();
		// continue is the FSM event that OnCornerSkipButton also sends.
		GameManager.instance.FsmEvent("continue");
	}

	public void OnRegisterNameTooShort()
	{
		string item = StringTable.instance.GetItem(StringTable.StringId.Online_TooShortID);
		// The text receives both the minimum and the maximum length.
		string message = string.Format(item, Constants.ID_MIN, Constants.ID_MAX);
		UIMessageBox.instance.Begin(string.Empty, message);
	}

	public void OnRegisterNameTooLong()
	{
		string item = StringTable.instance.GetItem(StringTable.StringId.Online_TooLongID);
		string message = string.Format(item, Constants.ID_MAX, Constants.ID_MAX);
		UIMessageBox.instance.Begin(string.Empty, message);
	}

	public void OnRegisterNameConflict()
	{
		// Shown when the association reports the name as taken.
		UIMessageBox.instance.Begin(StringTable.StringId.Register_ConflictName);
	}

	public void GotoMainMenu()
	{
		// Any open popup is closed before the game returns to the main menu.
		EndPopup();
		GameManager.instance.GotoMainMenu();
	}

	public void BringInMenuPanel()
	{
		_uiPanelManager.BringIn(_mainMenuPanel);
	}

	public void QuitGame()
	{
		// The remaining event skill state is saved before the application quits.
		GameManager.instance.skillManager.SaveRemainEvent(GameManager.instance.skillManager.GetEventSkill());
		CommonAction.Quit();
	}

	public void OnPrivatePolicy()
	{
		RalratiaHelper.showPrivatePollicy();
	}

	/// <summary>
	/// Only the title FSM that is still in its "Blink" state is advanced.
	/// </summary>
	public void OnNextState_FromTitle()
	{
		// Every PlayMakerFSM in the scene is searched on each call.
		PlayMakerFSM[] array = (PlayMakerFSM[])UnityEngine.Object.FindObjectsOfType(typeof(PlayMakerFSM));
		PlayMakerFSM[] fsms = array;
		foreach (PlayMakerFSM playMakerFSM in fsms)
		{
			if (playMakerFSM.name.Equals("A_Title") && playMakerFSM.ActiveStateName.Equals("Blink"))
			{
				playMakerFSM.ChangeState("FINISHED");
			}
		}
	}

	/// <summary>
	/// The parameter is the text "true" or "false". Losing focus during a pausable match opens the
	/// exit or pause flow.
	/// </summary>
	public void onWindowFocusChanged(string hasFocus)
	{
		// bool.Parse accepts true or false in any letter case, with spaces around them, and throws
		// a FormatException for any other text.
		bool flag = bool.Parse(hasFocus);
		Debug.Log("onWindowFocusChanged : " + hasFocus);
		// Only losing focus matters. Regaining focus does nothing here, so resuming is left to
		// ResumeGame.
		if (!flag && GameManager.instance.isPlaying && GameManager.instance.curState.pausable)
		{
			PopupExit();
		}
	}

	public void ResumeGame()
	{
		// The game is unpaused before the pause popup closes.
		GameManager.instance.Pause(false);
		EndPopup();
	}

	/// <summary>
	/// Back is ignored while UI input is blocked. A plain UIPanel popup is closed directly, while
	/// other popup types get their own Close method. With no popup open, the current game state
	/// handles Back.
	/// </summary>
	public void OnBackButton()
	{
		if (!UIManager.instance.blockInput)
		{
			if (_CurrentPopup != null)
			{
				// The exact-type check means that subclasses of UIPanel take the Close path. Close
				// is called by name, so a popup type without that method does not close on Back.
				if (_CurrentPopup.GetType() == typeof(UIPanel))
				{
					instance.EndPopup();
				}
				else
				{
					_CurrentPopup.Invoke("Close", 0f);
				}
			}
			else
			{
				GameState curState = GameManager.instance.curState;
				if (curState != null)
				{
					curState.OnBackButton();
				}
			}
		}
	}

	public void PopupExit()
	{
		// Passes Back to the current game mode, which decides between the exit and pause flows.
		GameManager.instance.curGameMode.OnBackButton();
	}

	public void OnMenuMission()
	{
		ChangeModeWithRuntimePanel(GameModeID.MENU, "Panel_Main_Achievement");
	}

	public void ShowLeaderBoard()
	{
		// The empty string is passed as the leaderboard id.
		GameCenterHelper.ShowLeaderboard(string.Empty);
	}

	public void UseGameCenter()
	{
		SaveData.EnableGameCenter(true);
	}

	public void OnGameCenterAuthenticatingNow()
	{
		UIMessageBox.instance.Begin(StringTable.StringId.GameCenter_AuthenticatingNow);
	}

	public void OnGameCenterNeedAuthenticating()
	{
		string item = StringTable.instance.GetItem(StringTable.StringId.GameCenter_NotAuthenticated);
		// Yes turns Game Center on, and No closes the popup.
		UIMessageBox.instance.Begin(UseGameCenter, EndPopup, string.Empty, item, UIMessageBox.MessageType.YESNO);
	}

	public void OnGlobalRecordSilver()
	{
		switch (Application.platform)
		{
		}
	}

	public void OnGlobalRecordGold()
	{
		switch (Application.platform)
		{
		}
	}

	/// <summary>
	/// The current popup also receives the message when it is not the current panel, so open shop
	/// popups can refresh after a purchase.
	/// </summary>
	public void BroadcastMessageToCurrentPanel(string msg)
	{
		UIPanelBase currentPanel = UIPanelManager.instance.CurrentPanel;
		if (null != currentPanel)
		{
			// BroadcastMessage reaches every component in the panel's hierarchy, and a panel
			// without a receiver is not an error.
			currentPanel.BroadcastMessage(msg, SendMessageOptions.DontRequireReceiver);
		}
		if (null != _CurrentPopup && _CurrentPopup != currentPanel)
		{
			_CurrentPopup.BroadcastMessage(msg, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void OnTutorialAnimEnd()
	{
		// Broadcast to every component under the GUI camera object.
		Constants.instance.guiCamera.BroadcastMessage("OnTutorialAnimEnd", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The FSM event is sent only while the active state is "Corner", so extra presses at other
	/// times do nothing.
	/// </summary>
	public void OnCornerSkipButton()
	{
		if (GameManager.instance.fsm.Fsm.ActiveState.Name == "Corner")
		{
			GameManager.instance.FsmEvent("continue");
		}
	}

	public void SetInGameVsName(string player, string enemy)
	{
		if (null != _InGameVS.name1P)
		{
			// Both names are cut to nameMaxLength and given the two-dot suffix when longer.
			_InGameVS.name1P.Text = AdjustTextMaxLength(player, _InGameVS.nameMaxLength);
		}
		if (null != _InGameVS.name2P)
		{
			_InGameVS.name2P.Text = AdjustTextMaxLength(enemy, _InGameVS.nameMaxLength);
		}
	}

	public void SetInGameVsName(string name, bool is1P)
	{
		// is1P picks the player's slot. The other slot is left untouched.
		SpriteText spriteText = ((!is1P) ? _InGameVS.name2P : _InGameVS.name1P);
		if (!(null == spriteText))
		{
			spriteText.Text = AdjustTextMaxLength(name, _InGameVS.nameMaxLength);
		}
	}

	public void AutoEventCheck()
	{
		// The automatic check runs at most once per title continue, because the flag is cleared
		// whether or not the request was sent.
		if (_autoEventCheck && EventService.instance.IsAvailable)
		{
			OnRequestEventStatusButton();
		}
		_autoEventCheck = false;
	}

	public void OnRequestEventStatusButton()
	{
		// A true return means the request is in flight. The Cancel button on the wait box aborts
		// it, and the result callback replaces that box with its own message.
		bool flag = EventService.instance.RequestEventStatus(OnRequestEventStatusResult);
		if (flag)
		{
			UIMessageBox.instance.Begin(null, delegate
			{
				EventService.instance.CancelRequestEventStatus();
			}, StringTable._instance.GetItem(StringTable.StringId.EventService_Common_Wait_Title), StringTable._instance.GetItem(StringTable.StringId.EventService_Common_Wait_Message), UIMessageBox.MessageType.CANCEL);
		}
		else
		{
			// If the request could not be sent, a retry message is shown whose OK does nothing
			// else.
			UIMessageBox.instance.Begin(delegate
			{
			}, null, StringTable._instance.GetItem(StringTable.StringId.EventService_RequestEvent_Retry_Title), StringTable._instance.GetItem(StringTable.StringId.EventService_RequestEvent_Retry_Message), UIMessageBox.MessageType.OK);
		}
	}

	private void OnRequestEventStatusResult(EventService.EventStatusResult result, string wwwError)
	{
		if (wwwError != null)
		{
			// This failure path cancels the history request even though the failed request was the
			// status request.
			UIMessageBox.instance.Begin(delegate
			{
				EventService.instance.CancelRequestEventHistory();
			}, null, StringTable._instance.GetItem(StringTable.StringId.EventService_Common_Failed_Title), StringTable._instance.GetItem(StringTable.StringId.EventService_Common_Failed_Connect_Message), UIMessageBox.MessageType.OK);
			return;
		}
		// Each known result code gets its own message. An unknown code is shown as its number; a
		// code of 7 shows ERROR CODE : 7.
		switch (result.resultCode)
		{
		case EventServiceConsts.EventStatusResultCode.OK:
			UIMessageBox.instance.Begin(delegate
			{
				// The history is requested only after the user confirms the success message, so
				// the two requests never overlap.
				bool flag = EventService.instance.RequestEventHistory(OnEventHistroyResult);
				if (flag)
				{
					UIMessageBox.instance.Begin(null, delegate
					{
						EventService.instance.CancelRequestEventHistory();
					}, StringTable._instance.GetItem(StringTable.StringId.EventService_Common_Wait_Title), StringTable._instance.GetItem(StringTable.StringId.EventService_Common_Wait_Message), UIMessageBox.MessageType.CANCEL);
				}
				else
				{
					UIMessageBox.instance.Begin(delegate
					{
					}, null, StringTable._instance.GetItem(StringTable.StringId.EventService_RequestEvent_Retry_Title), StringTable._instance.GetItem(StringTable.StringId.EventService_RequestEvent_Retry_Message), UIMessageBox.MessageType.OK);
				}
			}, null, StringTable._instance.GetItem(StringTable.StringId.EventService_RequestEvent_Success_Title), string.Format(StringTable._instance.GetItem(StringTable.StringId.EventService_RequestEvent_Success_Message), result.eventMsg), UIMessageBox.MessageType.OK);
			break;
		case EventServiceConsts.EventStatusResultCode.EMPTY_EVENT:
			UIMessageBox.instance.Begin(delegate
			{
			}, null, StringTable._instance.GetItem(StringTable.StringId.EventService_Common_Failed_Title), StringTable._instance.GetItem(StringTable.StringId.EventService_Common_Failed_EmptyEvent_Message), UIMessageBox.MessageType.OK);
			break;
		case EventServiceConsts.EventStatusResultCode.INVALID_VERSION:
			UIMessageBox.instance.Begin(delegate
			{
			}, null, StringTable._instance.GetItem(StringTable.StringId.EventService_OldVersion_Title), StringTable._instance.GetItem(StringTable.StringId.EventService_OldVersion_Message), UIMessageBox.MessageType.OK);
			break;
		default:
			UIMessageBox.instance.Begin(delegate
			{
			}, null, StringTable._instance.GetItem(StringTable.StringId.EventService_Common_Failed_Title), string.Format("ERROR CODE : {0}", (int)result.resultCode), UIMessageBox.MessageType.OK);
			break;
		}
	}

	private void PopupDailyEvent()
	{
		// Opens the event service panel as the current popup. Several result handlers come back
		// here after their message.
		BeginPopup(UIEventServicePanel._instance._panel);
	}

	public void resumeEventHistroyResult()
	{
		// Replays the cached history as if it had just arrived without a network error.
		OnEventHistroyResult(_eventHistoryResult, null);
	}

	private void OnEventHistroyResult(EventService.EventHistoryResult result, string wwwError)
	{
		if (wwwError != null)
		{
			UIMessageBox.instance.Begin(delegate
			{
			}, null, StringTable._instance.GetItem(StringTable.StringId.EventService_Common_Failed_Title), StringTable._instance.GetItem(StringTable.StringId.EventService_Common_Failed_Connect_Message), UIMessageBox.MessageType.OK);
			return;
		}
		// The result is cached so that resumeEventHistroyResult can replay it later with no
		// network error.
		_eventHistoryResult = result;
		switch (result._resultCode)
		{
		case EventServiceConsts.EventHistoryResultCode.OK:
			// The panel is opened before it is refreshed with the new history.
			PopupDailyEvent();
			UIEventServicePanel._instance.Refresh(result);
			break;
		case EventServiceConsts.EventHistoryResultCode.INVALID_EVENT:
			UIMessageBox.instance.Begin(delegate
			{
				// For an invalid event, the open popup closes after the message.
				EndPopup();
			}, null, StringTable._instance.GetItem(StringTable.StringId.EventService_InvalidEventCode_Title), StringTable._instance.GetItem(StringTable.StringId.EventService_InvalidEventCode_Message), UIMessageBox.MessageType.OK);
			break;
		default:
			UIMessageBox.instance.Begin(delegate
			{
				// For an unknown history code, the daily event panel is reopened after the error
				// message.
				PopupDailyEvent();
			}, null, StringTable._instance.GetItem(StringTable.StringId.EventService_Common_Failed_Title), string.Format("ERROR CODE : {0}", result._resultCode), UIMessageBox.MessageType.OK);
			break;
		}
	}

	public void OnEventAttendButton()
	{
		// Same pattern as the status request: a wait box whose Cancel aborts the request, or a
		// retry message if the request could not be sent.
		bool flag = EventService.instance.RequestEventAttend(OnEventAttendResult);
		if (flag)
		{
			UIMessageBox.instance.Begin(null, delegate
			{
				EventService.instance.CancelRequestEventAttend();
			}, StringTable._instance.GetItem(StringTable.StringId.EventService_Common_Wait_Title), StringTable._instance.GetItem(StringTable.StringId.EventService_Common_Wait_Message), UIMessageBox.MessageType.CANCEL);
		}
		else
		{
			UIMessageBox.instance.Begin(delegate
			{
			}, null, StringTable._instance.GetItem(StringTable.StringId.EventService_RequestEvent_Retry_Title), StringTable._instance.GetItem(StringTable.StringId.EventService_RequestEvent_Retry_Message), UIMessageBox.MessageType.OK);
		}
	}

	private void OnEventAttendResult(EventService.EventAttendResult result, string wwwError, out bool validItemCode)
	{
		// The out flag starts false and becomes true only after a reward of a known kind has been
		// granted, so every early return or break reports the code as invalid.
		validItemCode = false;
		if (wwwError != null)
		{
			UIMessageBox.instance.Begin(delegate
			{
				// A network failure closes the event popup after the message.
				OnEventCloseButton();
			}, null, StringTable._instance.GetItem(StringTable.StringId.EventService_Common_Failed_Title), StringTable._instance.GetItem(StringTable.StringId.EventService_Common_Failed_Connect_Message), UIMessageBox.MessageType.OK);
			return;
		}
		switch (result._resultCode)
		{
		case EventServiceConsts.EventAttendResultCode.OK:
		{
			// The panel is refreshed with the result before the item code is checked, so it
			// updates even when no reward is granted.
			UIEventServicePanel._instance.Refresh(result);
			// An empty item code is reported as a wrong code before any Substring call, so
			// Substring(0, 1) never runs on an empty string.
			if (result._itemCode.Length == 0)
			{
				OnDailyEventWrongItemCode(result._itemCode);
				break;
			}
			// The first character of the item code selects the reward kind and the rest is parsed
			// as its number; "G500" gives kind "G" and value 500. A non-numeric tail leaves
			// rewardValue at 0 because the TryParse result is not checked.
			string rewardType = result._itemCode.Substring(0, 1);
			string valueText = result._itemCode.Substring(1);
			bool flag = false;
			// num is the quantity shown in the message. Item and skill rewards keep it at 1, while
			// money and boost rewards replace it with the parsed value.
			int num = 1;
			int rewardValue = 0;
			int.TryParse(valueText, out rewardValue);
			string rewardName = string.Empty;
			SkillAttribute skillAttribute = null;
			string rewardMessage = "[ERROR]";
			switch (rewardType)
			{
			case "I":
			{
				ShopItemInfo itemInfo = ShopData.instance.GetItemInfo(rewardValue);
				if (itemInfo == null)
				{
					// A missing item sets the error flag. A message is still built with an empty
					// name, but it is replaced by the error popup.
					flag = true;
				}
				else
				{
					rewardName = itemInfo.displayName;
					SaveData.SetItemPurchased(rewardValue, true);
				}
				rewardMessage = string.Format(StringTable.instance.GetItem(StringTable.StringId.EventService_EventAttend_GetItem_Message), rewardName, num);
				break;
			}
			case "S":
				skillAttribute = GameManager.instance.skillManager.GetSkillAttribute(rewardValue);
				SaveData.RestoreMegaPunchSkill();
				// The event skill is active from the service's current time for exactly one day.
				GameManager.instance.skillManager.SetEventSkill(rewardValue, EventService.instance.RealTime, EventService.instance.RealTime.AddDays(1.0));
				rewardName = "Lv. " + skillAttribute.EventSkillLevel + " " + skillAttribute.displayName;
				rewardMessage = string.Format(StringTable.instance.GetItem(StringTable.StringId.EventService_EventAttend_GetSkill_Message), skillAttribute.EventSkillLevel, skillAttribute.displayName);
				break;
			// G adds to the money with cash false, and C to the money with cash true. G100 raises
			// that balance by 100.
			case "G":
				rewardName = StringTable.instance.GetItem(StringTable.StringId.Common_GameMoneyName);
				num = rewardValue;
				rewardMessage = string.Format(StringTable.instance.GetItem(StringTable.StringId.EventService_EventAttend_GetItem_Message), rewardName, num);
				SaveData.SetMoney(false, SaveData.GetMoney(false) + num);
				break;
			case "C":
				rewardName = StringTable.instance.GetItem(StringTable.StringId.Common_GameCashName);
				num = rewardValue;
				rewardMessage = string.Format(StringTable.instance.GetItem(StringTable.StringId.EventService_EventAttend_GetItem_Message), rewardName, num);
				SaveData.SetMoney(true, SaveData.GetMoney(true) + num);
				break;
			case "B":
			case "X":
				{
					// A booster count of 0, which is also what a tail that does not parse gives,
					// grants nothing and reports an error.
					if (rewardValue == 0)
					{
						flag = true;
						break;
					}
					// "B" selects the coin booster and "X" selects the XP booster.
					eBoosterType boosterType = ((!(rewardType == "B")) ? eBoosterType.XP : eBoosterType.COIN);
					rewardName = StringTable.instance.GetItem((boosterType == eBoosterType.COIN) ? StringTable.StringId.Item_BoostTypeName_COIN : StringTable.StringId.Item_BoostTypeName_XP);
					num = rewardValue;
					rewardMessage = string.Format(StringTable.instance.GetItem(StringTable.StringId.EventService_EventAttend_GetItem_Message), rewardName, num);
					SaveData.SetBoostCount(boosterType, SaveData.GetBoostCount(boosterType) + num);
					break;
				}
			default:
				flag = true;
				break;
			}
			// Unknown kinds, items missing from ShopData, and boosts with count 0 all end here
			// with an error popup and validItemCode left false.
			if (flag)
			{
				OnDailyEventError(result);
				break;
			}
			validItemCode = true;
			// The next local push is scheduled from the time remaining until the next attendance.
			// The target time is also stored as binary ticks so it can be read back later.
			if (Option.instance.localPush)
			{
				TimeSpan timeSpan = default(TimeSpan);
				// The out value from CanAttend gives the delay. A wait of 3 hours schedules the
				// push 10800 seconds ahead.
				EventService.instance.CanAttend(out timeSpan);
				RalratiaHelper.registerLocalPush(StringTable.instance.GetItem(StringTable.StringId.LocalPush_DailyEvent_Title), StringTable.instance.GetItem(StringTable.StringId.LocalPush_DailyEvent_Message), (int)timeSpan.TotalSeconds, RalratiaHelper.LocalPushIDType.DAILY);
				PlayerPrefsX.SetLong("next_local_push_time", new DateTime(result._nextAttendTime).ToBinary());
			}
			OnDailyEventSuccess(rewardMessage);
			break;
		}
		case EventServiceConsts.EventAttendResultCode.NOT_YET:
			// Attendance is not yet available, so a message is shown and OK returns to the panel.
			OnDailyEventNotYet();
			break;
		case EventServiceConsts.EventAttendResultCode.INVALID_EVENT:
			OnDailyEventInvalidEvent();
			break;
		default:
			OnDailyEventFailed(result);
			break;
		}
	}

	public void OnDailyEventSuccess(string reward_msg)
	{
		UIPopupDailyEventReward uIPopupDailyEventReward = GetRuntimePanel("Panel_Popup_DailyEvent_Reward") as UIPopupDailyEventReward;
		// EndPopup is the popup's close callback, and the icon comes from the event panel's
		// current icon.
		uIPopupDailyEventReward.setRewardData(EndPopup, reward_msg, UIEventServicePanel._instance._currentIcon);
		BeginPopup(uIPopupDailyEventReward);
		// PlayerPrefsX is saved only after the reward has been written and the popup opened, so
		// the granted reward is persisted with this call.
		PlayerPrefsX.instance.Save();
		// Panels refresh their shown balances after the reward is saved.
		BroadcastMessageToCurrentPanel("OnPurchaseSuccess");
	}

	public void OnDailyEventNotYet()
	{
		string item = StringTable._instance.GetItem(StringTable.StringId.EventService_EventAttend_NotYet_Title);
		string message = StringTable._instance.GetItem(StringTable.StringId.EventService_EventAttend_NotYet_Message);
		PopupDailyEventResult(item, message);
	}

	public void OnDailyEventWrongItemCode(string itemCode)
	{
		string item = StringTable._instance.GetItem(StringTable.StringId.EventService_EventAttend_NoItem_Title);
		string message = string.Format(StringTable._instance.GetItem(StringTable.StringId.EventService_EventAttend_NoItem_Message), itemCode);
		PopupDailyEventResult(item, message);
	}

	public void OnDailyEventInvalidEvent()
	{
		string item = StringTable._instance.GetItem(StringTable.StringId.EventService_InvalidEventCode_Title);
		string message = StringTable._instance.GetItem(StringTable.StringId.EventService_InvalidEventCode_Message);
		PopupDailyEventResult(item, message);
	}

	public void OnDailyEventError(EventService.EventAttendResult result)
	{
		string item = StringTable._instance.GetItem(StringTable.StringId.EventService_EventAttend_Failed_Title);
		// Shows the result code and the item code that could not be granted.
		string message = string.Format(StringTable._instance.GetItem(StringTable.StringId.EventService_EventAttend_Failed_Message), result._resultCode, result._itemCode);
		PopupDailyEventResult(item, message);
	}

	public void OnDailyEventFailed(EventService.EventAttendResult result)
	{
		string item = StringTable._instance.GetItem(StringTable.StringId.EventService_EventAttend_Failed_Title);
		// Shows the numeric result code with 0 in the item-code slot.
		string message = string.Format(StringTable._instance.GetItem(StringTable.StringId.EventService_EventAttend_Failed_Message), (int)result._resultCode, 0);
		PopupDailyEventResult(item, message);
	}

	public void PopupDailyEventResult(string title, string msg)
	{
		// Every attendance message shown through here returns to the daily event panel on OK.
		UIMessageBox.instance.Begin(PopupDailyEvent, null, title, msg, UIMessageBox.MessageType.OK);
	}

	public void OnEventCloseButton()
	{
		// EndPopup clears _CurrentPopup first, so the broadcast that follows reaches only the
		// current main panel.
		instance.EndPopup();
		BroadcastMessageToCurrentPanel("OnEventCloseButton");
	}
}
