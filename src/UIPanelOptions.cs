/*
 * Options panel that mirrors the vibration, music, sound, tutorial and local notification settings
 * onto toggle buttons, and writes button changes back to Option or SaveData. Refresh runs on the
 * first Update after each enable and also fills in the version and build texts and the code from
 * RalratiaHelper.getCSCode. Toggle state 0 means on and 1 means off throughout. Turning
 * notifications on registers the daily and event-league pushes again from their stored times;
 * turning them off unregisters both.
 */
using UnityEngine;

public class UIPanelOptions : UIPanel
{	
	public UIStateToggleBtn		_vibration;
	public UIStateToggleBtn		_bgm;
	public UIStateToggleBtn		_sound;
	public UIStateToggleBtn		_tutorial;
	public UIStateToggleBtn		_localPush;
	
	public SpriteTextHelper		_version;
	public SpriteTextHelper		_builds;
	public SpriteTextHelper		_csode;
	
	protected bool	dirty = false;
	
	void OnEnable()
	{
		// Marks the panel for one Refresh on the next Update.
		dirty = true;
	}
	
	void Update()
	{		
		if (dirty)
		{
			Refresh();
			dirty = false;
		}
	}	

	void Refresh()
	{
		if (_vibration)
		{
			// On devices that cannot vibrate, the button is collapsed to zero scale instead of
			// being given a state.
			if(CommonAction.isVibratable)
				_vibration.SetToggleState(Option.instance.vibrationON? 0: 1);
			else
				_vibration.transform.localScale = Vector3.zero;
		}
		
		if (_bgm)
		{
			_bgm.SetToggleState(Option.instance.bgmON? 0: 1);
		}
		
		if (_sound)
		{
			_sound.SetToggleState(Option.instance.soundON? 0: 1);
		}
		
		if(_tutorial)
		{
			_tutorial.SetToggleState(SaveData.IsShowTutorial()? 0:1);
		}
		
		if(_localPush)
		{
				_localPush.SetToggleState(Option.instance.localPush? 0:1);
		}
		
		if (_version)
		{
			_version.Refresh(Constants.bundleVersion);
		}
		
		if (_builds)
		{
			_builds.Refresh(Constants.buildVersion);
		}
		
		if (_csode)
		{
			string csCode = RalratiaHelper.getCSCode();
			if(string.IsNullOrEmpty(csCode))
			{
				// With no code, the text object is destroyed and the field is set to null, so
				// later refreshes skip this block.
				CommonAction.SafeDestroy(_csode.gameObject);
				_csode = null;
			}
			else
			{
				Debug.Log("[Unity] - CS CODE =" + csCode);
				_csode.Refresh(csCode.ToLower());
			}
		}
	}
	
	void	OnBack()
	{
		GUIEventHandler.instance.GotoMainMenu();
	}

	void	OnOptionBgm()
	{
		if (null == Option.instance) return;
		
		Option.instance.bgmON = IsStateOn(_bgm);
	}

	void	OnOptionSound()
	{
		if (null == Option.instance) return;

		Option.instance.soundON = IsStateOn(_sound);
	}
	
	void	OnOptionVibration()
	{
		if (null == Option.instance) return;

		// The device vibrates only when the setting changes from off to on.
		bool prevState = Option.instance.vibrationON;
		bool curState = IsStateOn(_vibration);
		Option.instance.vibrationON = curState;
		
		if (prevState != curState && curState == true)
			CommonAction.Vibrate();
	}
	
	void	OnOptionTutorial()
	{
		bool curState = IsStateOn(_tutorial);
		SaveData.SetShowTutorial(curState);
	}
	
	void OnOptionLocalPush ()
	{
		bool curState = IsStateOn(_localPush);
		
		Option.instance.localPush = curState;
		
		if(curState)
		{
			// Stored values are DateTime binary forms; a missing key gives 0.
			long nextPushTime = PlayerPrefsX.GetLong("next_local_push_time", 0);
			RegisterLocalPush(nextPushTime, RalratiaHelper.LocalPushIDType.DAILY);
			
			nextPushTime = PlayerPrefsX.GetLong("NotificationLeage", 0);
			RegisterLocalPush(nextPushTime, RalratiaHelper.LocalPushIDType.EVENTLEAGUE);
		}
		else
		{
			RalratiaHelper.unregisterLocalPush(RalratiaHelper.LocalPushIDType.DAILY);
			RalratiaHelper.unregisterLocalPush(RalratiaHelper.LocalPushIDType.EVENTLEAGUE);
		}
	}
	
	void RegisterLocalPush (long nextPushTime, RalratiaHelper.LocalPushIDType type)
	{
		// Example: a stored time 90.7 s after EventService real time registers a 90 s delay; times
		// at or before now register nothing.
		System.DateTime nextPushDateTime = System.DateTime.FromBinary(nextPushTime);
		System.TimeSpan span = nextPushDateTime - EventService.instance.RealTime;
		
		if(span.TotalSeconds > 0)
		{
			// Both push types use the daily-event title and message strings.
			RalratiaHelper.registerLocalPush(
					StringTable.instance.GetItem(StringTable.StringId.LocalPush_DailyEvent_Title), 
					StringTable.instance.GetItem(StringTable.StringId.LocalPush_DailyEvent_Message),
					(int)(span.TotalSeconds),
					type);
		}
	}

	bool IsStateOn(UIStateToggleBtn button)
	{
		if (null == button) return false;
	 
		// State 0 counts as on, and a missing button reads as off.
		return (0 == button.StateNum);
	}
}
