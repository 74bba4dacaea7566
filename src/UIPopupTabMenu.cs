/*
 * Event league popup with tab pages and a difficulty picker. Tabs switch by scaling and activating
 * their panels, and each UITabButton redraws itself through SetClickStatus. _EventLeagueLevel
 * cycles through the current league's difficulty list. A saved term date for a level means that
 * level is waiting: the start area then offers a quick start priced by the time left, and
 * otherwise a normal start. OnEnable picks the level, then loads the term date before
 * DifficultyTextUpdata, because that method branches on date. FixedUpdate refreshes the countdown
 * at most once per clock second and clears an expired term.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Maldives.Security;

public class UIPopupTabMenu : UIPanel 
{
	private EventLeagueManager	mgr;
	protected int		_tabIndex;
	/// <summary>
	/// The tab that Init opens, set through SetInitialTabIndex before the panel is enabled.
	/// </summary>
	protected int		_initialIndex;    
	
	private int remainTimePrice;
	public TabMenu[] _tabPages;
	public Transform _tabBtnRoot;
	public Transform _tabPanelRoot;
	
	public SpriteText Title;
	public SpriteTextHelper Session;
	public SpriteTextHelper Score;
	public SpriteText Difficulty3DText01;
	public SpriteText Difficulty3DText02;
	
	public Transform Regulator;
	public Transform StartBtn;
	public Transform NormalStart;
	 
	public Transform PaymentStart;  
	public Transform TermSet;
	public SpriteText TermText;
	public SpriteText TermTimeText;
	public SpriteText NoTermText;
	public SpriteText PayText;
	public SpriteText EnterPassable;
	private string URL;
	public GameObject Loadtext;
	public Transform RewardTexture;
	
	private IList<EventLeagueDifficultData> Difficulty;
	protected int _EventLeagueLevel;
	public int EventLeagueLevel{get{return _EventLeagueLevel;}}
	private string date;
	private System.DateTime Limitetime;
	private TimeSpan timespan;
	private int	PrevSecond;
	
	
	public int TabIndex
	{
		get
		{
			return _tabIndex;
		}
	}
	
	/// <summary>
	/// Returns null when _tabIndex is out of range, for example -1 before Init has run.
	/// </summary>
	public TabMenu curTab
	{
		get{
			try
			{
				return _tabPages[_tabIndex];
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
	
	/// <summary>
	/// Only Init waits for m_started. The rest of the method runs on this call, and runs again when
	/// the delayed retry fires.
	/// </summary>
	protected virtual void OnEnable()
	{
		if (m_started)
		{
			Init ();
		}
		else
		{
			Invoke("OnEnable", 0.01f);
		}
		
		mgr = GameManager.eventLeagueManager;
		Difficulty = mgr.CurrentLeague.LeagueDifficultData;
		
		// In EVENT_MANAGE mode it opens tab 1 and hides both the level regulator and the start
		// button, leaving _EventLeagueLevel unchanged.
		if (GameManager.instance.curGameMode.modeName.Equals("EVENT_MANAGE"))
		{
			OnTabClick (1);
			Regulator.localScale = Vector3.zero;
			StartBtn.localScale = Vector3.zero;
		}
		else if(mgr.leagueName == string.Empty || mgr.finished)
		{
			// Picks one level above the last championship level, capped at the last index. With 4
			// difficulties (Lv 3), a champion level of 1 gives 2, and a champion level of 3 gives
			// 3.
			int Lv = mgr.CurrentLeague.LeagueDifficultData.Count-1;
			if(Lv <= SaveData.GetLastleagueChampionLevel())
			{
				_EventLeagueLevel = Lv;
			}
			else
			{
				_EventLeagueLevel = SaveData.GetLastleagueChampionLevel()+1;
			}
			StartBtn.localScale = Vector3.one;
			Regulator.localScale = Vector3.one;
		}
		else
		{
			// While a league is running, the level is fixed to the manager's level and the
			// regulator is hidden so it cannot be changed.
			StartBtn.localScale = Vector3.one;
			Regulator.localScale = Vector3.zero;
			_EventLeagueLevel = mgr.leagueLevel;
		}
		
		DateResetting();
		DifficultyTextUpdata();
		
		Score.setText(string.Format(StringTable.instance.GetItem( StringTable.StringId.UIText_EventLeague_Score ), SaveData.GetEventLeagueRankPts())); 
		
		RewardTexture.renderer.material.mainTexture = GameManager.eventLeagueManager.RewardTexture;
		Loadtext.transform.localScale = Vector3.zero;
		RewardTexture.localScale = EventLeagueHelper.Instance.InfoTextureSize;
		
		ResetUI();
	}
	
	protected virtual void OnDisable ()
	{
		curTab._tabPanel.OnDisablePanel();
	}	
	
	[Serializable]
	public class TabMenu
	{
		public string name;
		public UITabButton _tabButton;
		public UITabPanel _tabPanel;
		
		public TabMenu(string _name, GameObject btn, GameObject panel)
		{
			name = _name;
			_tabButton = btn.GetComponent<UITabButton>();
			_tabPanel = panel.GetComponent<UITabPanel>();
		}
	}
	
	/// <summary>
	/// The selected panel is activated before OnEnablePanel is called. Every other panel gets
	/// OnDisablePanel before it is hidden and deactivated.
	/// </summary>
	protected virtual void setTab(int index)
	{
		_tabIndex = index;
		int i=0;
		
		for(i=0; i<_tabPages.Length; i++)
		{
			if(i == _tabIndex)
			{
				_tabPages[i]._tabPanel.transform.localScale =Vector3.one;
				_tabPages[i]._tabPanel.gameObject.SetActiveRecursively(true);				
				_tabPages[i]._tabPanel._panelEnable = true;
				_tabPages[i]._tabPanel.OnEnablePanel();
			}
			else
			{
				_tabPages[i]._tabPanel.OnDisablePanel();
				_tabPages[i]._tabPanel._panelEnable =false;
				_tabPages[i]._tabPanel.transform.localScale =Vector3.zero;
				_tabPages[i]._tabPanel.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// Switches only for a non-negative index that differs from the current one. The buttons are
	/// redrawn in every case, so -1 turns all of them off.
	/// </summary>
	protected virtual void OnTabClick(int index)
	{
		if( index >-1 && index != _tabIndex )
		{
			setTab(index);
		}
		
		foreach(TabMenu _tab in _tabPages )
		{
			_tab._tabButton.SetClickStatus(index);
		}		
	}
	
	/// <summary>
	/// Calls setTab even for the current index, which re-runs that panel's OnEnablePanel.
	/// </summary>
	public virtual void	ForceTabClick( int index )
	{
		setTab(index);
		foreach(TabMenu _tab in _tabPages )
		{
			_tab._tabButton.SetClickStatus(index);
		}		
	}
	
	public void SetInitialTabIndex(int index)
	{
		_initialIndex = index;
	}
	
	protected virtual void Init()
	{
		for(int i=0; i<_tabPages.Length; i++)
		{		
			_tabPages[i]._tabButton.setTabData(i, this);
		}
		
		// Set to -1 so OnTabClick always switches, even when _initialIndex is 0.
		_tabIndex = -1;
		OnTabClick(_initialIndex);
	}
	
	protected virtual void Close()
	{
		GUIEventHandler.instance.EndPopup();
	}
	
	protected void ResetUI()
	{   //큰타이틀=타이틀
		//서브타이틀=날짜표시
		EventLeagueData data = mgr.CurrentLeague;
		Title.Text = string.Format("{0}",data.LeagueName);
		
		DateTime starttime = data.LeagueStartTime;
		DateTime endtime   = data.LeagueEndTime;
		
		// The session text receives the start year, month, day, hour and minute, followed by the
		// same five parts of the end time.
		Session.setText(
			string.Format(
			StringTable.instance.GetItem( StringTable.StringId.UIText_EventLeague_Session ),
			starttime.Year,
			starttime.Month,
			starttime.Day,
			starttime.Hour,
			starttime.Minute,
			endtime.Year,
			endtime.Month,
			endtime.Day,
			endtime.Hour,
			endtime.Minute
		));
			
		Score.setText(string.Format(StringTable.instance.GetItem( StringTable.StringId.UIText_EventLeague_Score ), SaveData.GetEventLeagueRankPts()));                
		DifficultyTextUpdata ();
	}
	
	private void Start ()
	{
	}
	
	/// <summary>
	/// With no term, it ends the popup and starts the league at the chosen level. With a term, a
	/// price of zero or less reports the item as unavailable, and too little money reports that.
	/// Otherwise it asks for confirmation, and OK calls PurchaseQuickStart. The price is kept in
	/// remainTimePrice so the purchase charges the same amount that was shown.
	/// </summary>
	public void OnEventLeague ()
	{
		string date = SaveData.GetEventLeagueTerm( EventLeagueLevel );
		
		if ( !string.IsNullOrEmpty (date) )
		{
			int money = SaveData.GetMoney(true);
			remainTimePrice = (int)RemainTimePrice();
			
			if ( remainTimePrice <= 0 )
			{
				GUIEventHandler.instance.OnNotAvailableItem();
				return;
			}
			
			if ( money < remainTimePrice )
			{
				GUIEventHandler.instance.OnNotEnoughMoney(true);
				return;
			}
			
			UIMessageBox.instance.Begin (
				new UIMessageBox.Func1 (PurchaseQuickStart), 
				null,
				string.Empty,
				string.Format( StringTable.instance.GetItem( StringTable.StringId.UIText_EventLeague_QuickStartMsg ), remainTimePrice ), 
				UIMessageBox.MessageType.OKCANCEL 
			);
		}
		else
		{
			GUIEventHandler.instance.EndPopup();
			
			GUIEventHandler.instance.OnEventLeague( EventLeagueLevel );
		}
	}
	
	/// <summary>
	/// Deducts the confirmed price, resets the leave count and deletes the term. It then creates a
	/// new league at this level and opens it, logging the purchase with the difficulty id last.
	/// </summary>
	private void PurchaseQuickStart ()
	{
		int money = SaveData.GetMoney(true);
		SaveData.SetEventMatchLeaveCount( 0 );
		SaveData.SetMoney( true, money - remainTimePrice);
		SaveData.DeleteEventLeagueTerm( EventLeagueLevel );
		
		string gradeKey = mgr.CurrentLeague.LeagueID;
		
		GameManager.instance.NewEventLeague( gradeKey , EventLeagueLevel );

		GUIEventHandler.instance.EndPopup();
		GUIEventHandler.instance.OnEventLeague( EventLeagueLevel );
		
		string _diffID = GameManager.eventLeagueManager.CurrentLeague.LeagueDifficultData[ EventLeagueLevel ].DIffID;
		FlurryHelper.OnBuyEventLeagueTerm(_diffID, remainTimePrice);
	}
	
	/// <summary>
	/// Loads the term date for the current level into date, which DifficultyTextUpdata and
	/// FixedUpdate branch on. Limitetime changes only when a term exists.
	/// </summary>
	private void DateResetting()
	{
		date = SaveData.GetEventLeagueTerm ( EventLeagueLevel );
		if(!string.IsNullOrEmpty (date) )
		{
			Limitetime = System.DateTime.Parse(date);
		}
	}
	
	/// <summary>
	/// Wraps from the last level to 0; OnBefore wraps from 0 to the last. With 3 levels, OnNext on
	/// 2 gives 0.
	/// </summary>
	public void OnNext()
	{
		int leavemax = mgr.CurrentLeague.LeagueDifficultData.Count-1;
		if(_EventLeagueLevel == leavemax)
		{
			_EventLeagueLevel = 0;
		}
		else
		{
			_EventLeagueLevel++;
		}
		
		DateResetting ();
		DifficultyTextUpdata();
	}
	
	public void OnBefore()
	{
		int leavemax = mgr.CurrentLeague.LeagueDifficultData.Count-1;
		if(_EventLeagueLevel == 0)
		{
			_EventLeagueLevel = leavemax;
		}
		else
		{
			_EventLeagueLevel--;
		}
		
		DateResetting ();
		DifficultyTextUpdata();
	}
	
	/// <summary>
	/// Recomputes timespan, which RemainTimePrice reads, so the price follows the latest update. It
	/// then shows either the paid layout with the countdown or the normal layout with entry or
	/// round text.
	/// </summary>
	private void DifficultyTextUpdata()
	{
		EventLeagueDifficultData data = mgr.CurrentLeague.LeagueDifficultData[EventLeagueLevel];
		if( !string.IsNullOrEmpty(date) )
		{
			timespan = Limitetime - EventLeagueHelper.Instance.UTC_NOW;
			NormalStart.localScale = Vector3.zero;
			PaymentStart.localScale = Vector3.one;
			NoTermText.transform.localScale = Vector3.zero;
			TermText.transform.localScale = Vector3.one;
			TermTimeText.transform.localScale = Vector3.one;
			TermText.Text = StringTable.instance.GetItem( StringTable.StringId.UIText_EventLeague_Term );
			PayText.Text = RemainTimePrice().ToString();
			TermTimeText.Text = string.Format(StringTable.instance.GetItem(StringTable.StringId.UIText_EventLeague_LeftTime),timespan.Hours,timespan.Minutes,timespan.Seconds);
			TermSet.localScale = Vector3.one;
			Regulator.localScale = Vector3.one;
		}
		else
		{
			NormalStart.localScale = Vector3.one;
			PaymentStart.localScale = Vector3.zero;
			NoTermText.transform.localScale = Vector3.one;
			TermSet.localScale = Vector3.zero;
			
			if(mgr.leagueName == string.Empty || mgr.finished)
			{
				NoTermText.Text = string.Format( StringTable.instance.GetItem(StringTable.StringId.UIText_EventLeague_Enterpassable));
			}
			else
			{
				NoTermText.Text = string.Format( StringTable.instance.GetItem(StringTable.StringId.UIText_EventLeague_AlreadyLeague),mgr.curRound,mgr.numRound);
			}
		}
		Difficulty3DText01.Text = Difficulty[EventLeagueLevel].DiffName;
		Difficulty3DText02.Text = Difficulty[EventLeagueLevel].DiffName;
	}
	
	private ev_int RemainTimePrice()
	{
		EventLeagueDifficultData data = mgr.CurrentLeague.LeagueDifficultData[EventLeagueLevel];
		
		// Price is ceil(secondsLeft / termSecs * skipPrice). For example, 1800 s left of a 3600 s
		// term at price 10 gives 5, and 1 s left still gives 1. An expired term gives 0 or less.
		ev_int ret = (ev_int) Mathf.CeilToInt( (float) ( timespan.TotalSeconds / data.LeagueTermSecs ) * data.LeagueTermSkipPrice );
		
		return ret;
	}
	
	/// <summary>
	/// Returns early until the clock second changes. A null or empty date fails to parse, so
	/// nothing happens without a term.
	/// </summary>
	private void FixedUpdate()
	{
		if ( PrevSecond == System.DateTime.Now.Second )
			return;
		
		
		DateTime time_out = DateTime.MinValue;
		
		PrevSecond = System.DateTime.Now.Second;
		if (!DateTime.TryParse ( date, out time_out ) )
		{
			return;
		}
		
		// An expired term is deleted and date is reloaded, leaving it empty. The manager is marked
		// finished, so the text update below shows the normal start.
		if ( time_out < EventLeagueHelper.Instance.UTC_NOW )
		{
			SaveData.DeleteEventLeagueTerm( EventLeagueLevel );
			date = SaveData.GetEventLeagueTerm ( EventLeagueLevel );
			mgr.finished = true;
		}
		else
		{
			TimeSpan time = time_out - EventLeagueHelper.Instance.UTC_NOW;
			TermTimeText.Text = string.Format( StringTable.instance.GetItem( StringTable.StringId.UIText_EventLeague_LeftTime ),
			                                  time.Hours, time.Minutes, time.Seconds );
		}
		
		// Runs in both branches and also rewrites TermTimeText from timespan while a term remains.
		DifficultyTextUpdata();
	}
	
}
