/*
 * Drives the main menu panel. Init caches the text components under the arcade, league and
 * event-league menu objects, along with the new and boost icons, and finds the daily event
 * button's FSM. Enabling the panel, or receiving a purchase, gift or CPI message, sets dirty. The
 * next Update after Start then refreshes button states, mode texts, icons and the attend button in
 * one pass. Each enable also shows the live view and starts the chain CheckNotice, then
 * OnCheckNoticeEnd, then CheckRalratiaGift.
 */
using UnityEngine;

public class UIMainMenuPanel : UIPanel {
	
	public GameObject _ArcadeMenu;
	public GameObject _LeagueMenu;
	public GameObject _EventLeagueMenu;
	public UIButton graveyard;
	public UIButton[] buttonLeague;
	public GameObject ballonLeague;
	public SpriteTextHelper _HelperVersion;
	public UIButton _dailyEventButton;
	
	protected PlayMakerFSM _dailyEventFsm;
	
	protected bool _dailyAttended = false;
	protected bool dirty;
	protected bool eventleaguedirty = false;
	
	protected SpriteText[] textArcadeMenu;
	protected SpriteText[] textLeagueMenu;
	protected SpriteText[] textEventLeagueMenu;
	
	protected ShowHideNewIcon[] iconNews;
	protected UIBoostIcon[] boostIcons;
	
	protected override void Init()
    {
		base.Init();

		if( null != _ArcadeMenu )
		{
			textArcadeMenu = _ArcadeMenu.GetComponentsInChildren<SpriteText>();
		}

		if( null != _LeagueMenu )
		{
			textLeagueMenu = _LeagueMenu.GetComponentsInChildren<SpriteText>();
		}
		
		if( null != _EventLeagueMenu )
		{
			textEventLeagueMenu = _EventLeagueMenu.GetComponentsInChildren<SpriteText>();
		}
		
		iconNews = this.GetComponentsInChildren<ShowHideNewIcon>();
		boostIcons = this.GetComponentsInChildren<UIBoostIcon>();
		
		if( null != _HelperVersion )
		{
			_HelperVersion.Refresh( new object[]{ Constants.bundleVersion } );
		}
		
		if( null != _dailyEventButton )
		{
			_dailyEventFsm = _dailyEventButton.GetComponentInChildren<PlayMakerFSM>();
		}
	}
	
	/// <summary>
	/// Indexes buttonLeague[1] and [2], so the array needs at least three entries. The event league
	/// text must be set only after the event league data has loaded.
	/// </summary>
	public void OnceUpdateName()
	{
		UpdateEventLeagueModeText();
		UpdateButtonState( buttonLeague[1], GameManager.eventLeagueManager.EventLeagueActive() );
		UpdateButtonState( buttonLeague[2], GameManager.eventLeagueManager.EventLeagueActive() );
	}

	void OnEnable()
	{
        if (false == m_started)
            return;

		dirty = true;
		RalratiaHelper.showLive(true);
		CheckNotice();

		// Awake sets this flag and it is cleared here, so the full banner is shown only on the
		// first enable of this instance.
		RalratiaHelper.showFullBanner( _isShowNewsBanner );
		_isShowNewsBanner = false;
		
		UpdateButtonState( buttonLeague[1], GameManager.eventLeagueManager.EventLeagueActive() );
		UpdateButtonState( buttonLeague[2], GameManager.eventLeagueManager.EventLeagueActive() );

		RalratiaADBinding.ConsumeItem();
	}
	
	void DriveIn()
	{
		if( null != _dailyEventFsm )
		{
			// Sends "driveIn" to the daily event button's FSM; OnEventCloseButton sends "driveOut"
			// to the same FSM.
			_dailyEventFsm.Fsm.Event("driveIn");
		}
	}

	void OnDisable()
	{
        if (false == m_started)
            return;

		RalratiaHelper.showLive(false);
		OnTruckOut();
	}
	
	protected bool _isShowNewsBanner;
	void Awake()
	{
		_isShowNewsBanner = true;
	}

	void Update()
    {
        if (false == m_started)
            return;

		// Several messages in one frame collapse into a single refresh, because the flag is only
		// cleared after the whole pass.
		if( dirty )
		{
			UpdateButtonStates();
			
			UpdateArcadeModeText();
			UpdateLeagueModeText();
			UpdateEventLeagueModeText();
			
			UpdateNewIcons();
			UpdateBoostIcons();
			UpdateAttendButton();
			
			dirty = false;
		}
	}
	
	void UpdateAttendButton()
	{
		if( null == _dailyEventButton )
			return;
		
		bool enable = Setting.instance.GetBoolValue("/setting/event_service/enabled");
		// Zero scale hides the button while its object stays active.
		_dailyEventButton.transform.localScale = enable ? Vector3.one : Vector3.zero;
	}
	
	void UpdateArcadeModeText()
	{
		if( null == textArcadeMenu )
			return;
		
		string str = StringTable.instance.GetItem( StringTable.StringId.Menu_Main_Play_Exhibition );
		
		if( GameManager.theAssociation.isClearAll )
		{
			str += StringTable.instance.GetItem( StringTable.StringId.Menu_Main_Play_Exhibition_Desc_Complete );
		}
		else
		{
			// Custom boxers are left out of the total. For example, 30 boxers with 5 custom and 12
			// clears formats the description with 12 and 25.
			int numTotalBoxer = GameManager.theAssociation.boxerCount - GameManager.theAssociation.customBoxerCount;
			int numCurChampion = GameManager.theAssociation.clearCount;
			
			// 전체 아케이드 모드 진행 상황
			string strTemp = StringTable.instance.GetItem(StringTable.StringId.Menu_Main_Play_Exhibition_Desc);
			str += string.Format(strTemp, numCurChampion, numTotalBoxer);
		}
		
		foreach( SpriteText text in textArcadeMenu )
		{
			text.Text = str;
		}
	}
	
	void UpdateLeagueModeText()
	{
		LeagueManager mgr = GameManager.leagueManager;
		
		// An empty league name or a finished league shows the league-select prompt. Otherwise the
		// name gets an award suffix, a final suffix, or a current/total round suffix, checked in
		// that order.
		string str = mgr.leagueName;
		
		if( string.IsNullOrEmpty(str) )
		{
			str = StringTable.instance.GetItem( StringTable.StringId.Menu_Main_LeagueSelect );
		}
		else if( false == mgr.finished )
		{
			if( mgr.isAwarding )
			{
				str += StringTable.instance.GetItem(StringTable.StringId.Menu_Main_Career_Desc_Award);
			}
			else if( mgr.isChampionship )
			{
				str += StringTable.instance.GetItem(StringTable.StringId.Menu_Main_Career_Desc_Final);
			}
			else
			{
				string strTemp = StringTable.instance.GetItem(StringTable.StringId.Menu_Main_Career_Desc);
				int curRound = mgr.curRound;
				int numRound = mgr.numRound;
				str += string.Format(strTemp, curRound, numRound);
			}
		}
		else
		{
			str = StringTable.instance.GetItem( StringTable.StringId.Menu_Main_LeagueSelect );
		}
		
		foreach( SpriteText text in textLeagueMenu )
		{
			text.Text = str;
		}
	}

	void UpdateEventLeagueModeText()
	{
		if( null == textEventLeagueMenu )
			return;
		
		EventLeagueManager mgr = GameManager.eventLeagueManager;

		string str = null;
		
		// EventLeague에 대한 정보가 모두 가져와진 뒤 호출해야한다.
		str = mgr.GetLeagueNameString();
				
		foreach( SpriteText text in textEventLeagueMenu )
		{
			text.Text = str;
		}
		
		// Event 리그가 활성화되면 Animator를 켠다.
		GameObjAnimator1 goAnimator = buttonLeague[2].GetComponentInChildren<GameObjAnimator1>();
		if( goAnimator == null )
			return;
		
		
		// The event league button's animator runs only while the manager has a current league.
		goAnimator.enabled = (mgr.CurrentLeague==null) == false;
	}
	
	void UpdateButtonStates()
	{
		// The first league's unlock state gates buttonLeague[0], and IsGameCenterOn gates the
		// graveyard button.
		LeagueInfo firstLeague = Constants.instance.leagues[0];
		bool unlocked = SaveData.GetLeagueUnlocked(firstLeague.id);
		
		UpdateButtonState(buttonLeague[0], unlocked);
		
		UpdateButtonState( graveyard, SaveData.IsGameCenterOn() );
	}
	
	void UpdateButtonState(UIButton button, bool enable)
	{
		if( null == button )
			return;
		
		// A disabled button is shown by UIMenuButton.SetState with state index 3.
		button.controlIsEnabled = enable;
	}
	
	void UpdateNewIcons()
	{
		if( null == iconNews )
			return;
		
		foreach( ShowHideNewIcon icon in iconNews )
		{
			icon.Refresh();
		}
	}
	
	void UpdateBoostIcons()
	{
		if( null == boostIcons )
			return;
		
		foreach( UIBoostIcon icon in boostIcons )
		{
			icon.Refresh();
		}
	}
	
	/// <summary>
	/// These messages only set dirty, and the next Update does the refresh.
	/// </summary>
	void OnPurchaseLevelUpSuccess()
	{
		dirty = true;
	}
	
	void OnPurchaseSuccess()
	{
		dirty = true;
	}
	
	void OnCheckGiftItem()
	{
		dirty = true;
	}
	
	void OnGetCPI()
	{
		dirty = true;
	}
	
	void OnBeginPopup()
	{
		RalratiaHelper.showLive(false);
	}
	
	void OnEndPopup()
	{
		RalratiaHelper.showLive(true);
	}
	
	void OnRequestEventStatusButton()
	{
		_dailyAttended = true;
		
		GUIEventHandler.instance.OnRequestEventStatusButton();
	}
	
	void OnEventCloseButton()
	{
		if( null == _dailyEventFsm )
			return;
		
		_dailyEventFsm.Fsm.Event("driveOut");
	}
	
	public void OnCheckGiftItemEnd()
	{
		ShopData.instance.CheckSaleNotice();
	}
	
	public void CheckNotice()
	{
		if(TallenorNoticeHelper.Instance.isAvaiableNotice)
		{
			// The OK button and the close callback both go to OnCheckNoticeEnd. The notice is
			// cleared right away, so it shows only once.
			UIMessageBox.instance.Begin(this.OnCheckNoticeEnd, this.OnCheckNoticeEnd,
			                            TallenorNoticeHelper.Instance.titleStr, 
			                            TallenorNoticeHelper.Instance.messageStr,
			                            UIMessageBox.MessageType.OK);
			
			TallenorNoticeHelper.Instance.ClearNotice();
			
		}
		else	Invoke( "OnCheckNoticeEnd", 0.01f );
		
	}
	
	void CheckRalratiaGift()
	{
		RalratiaHelper.requestRalratiaGift();
		// The gift item is checked only when the helper reports it is available, after the request
		// has been sent.
		if(RalratiaHelper.isAvailable)
		{
			RalratiaHelper.instance.CheckGiftItem();
		}
	}
	
	public void OnCheckNoticeEnd()
	{
		CheckRalratiaGift();
	}
	
	public void OnCheckSaleEventEnd()
	{
		GUIEventHandler.instance.AutoEventCheck();
	}
	
	public void OnTruckIncoming()
	{
	}
	
	public void OnTruckIdle()
	{
	}
	
	public void OnTruckHorn()
	{
	}
	
	public void OnTruckOutgoing()
	{
	}
	
	public void OnTruckOut()
	{
	}
}
