/*
 * Lets the player pick between two leagues, taken as the first and second entries of
 * Constants.instance.leagues. On enable it sets each toggle's state and enabled flag from the
 * saved unlock status. It also writes a description: the best level and ranking count when the
 * league is unlocked, or the boxer needed to unlock it otherwise. The menu handlers do nothing for
 * a locked league; otherwise they end the popup and then forward to GUIEventHandler.
 */
using UnityEngine;

public class UIPopupLeagueSelector : UIPanel
{
	/// <summary>
	/// Toggle state indexes: 0 is shown when the league is unlocked, 1 when it is locked.
	/// </summary>
	private int BTN_ON = 0;
	private int BTN_OFF = 1;
	
	public UISpriteTextStateToggleBtn	_silverLeagueToggle;
	public UISpriteTextStateToggleBtn	_goldLeagueToggle;
	
	public SpriteText			_silverLeagueText;
	public SpriteText			_goldLeagueText;

	protected bool isRunLeague = false;
	
	protected LeagueInfo _silverLeague;
	protected LeagueInfo _goldLeague;

	private void OnEnable()
	{
		if (!m_started)
		{
			// Retries this method by name every 0.01 s until the panel has started.
			base.Invoke("OnEnable", 0.01f);
			return;
		}
		
		LeagueManager _mgr = GameManager.leagueManager; 
		
		if (_silverLeague == null || _goldLeague == null)
		{
			_silverLeague = Constants.instance.leagues[0];
			_goldLeague = Constants.instance.leagues[1];
		}
		
		SetLeagueDesc (_silverLeague, _silverLeagueToggle, _silverLeagueText);
		SetLeagueDesc (_goldLeague, _goldLeagueToggle, _goldLeagueText);
	}

	private void SetLeagueDesc (LeagueInfo league, UISpriteTextStateToggleBtn button, SpriteText desc)
	{
		if (league == null) return;
		
		bool	league_unlocked = SaveData.GetLeagueUnlocked(league.id);
		
		if (button != null)
		{
			button.SetToggleState( league_unlocked ? BTN_ON : BTN_OFF );
			button.controlIsEnabled = league_unlocked;
		}
		if (desc != null)
		{
			desc.Text = GetLeagueDesc (league);
		}
	}

	private string GetLeagueDesc (LeagueInfo league)
	{
		bool	league_unlocked = SaveData.GetLeagueUnlocked(league.id);
		string desc = string.Empty;
		if (league_unlocked)
		{
			string bestString 	= StringTable.instance.GetItem( StringTable.StringId.WorldSeries_LeagueRecord );
			
			// The saved level is clamped to the league's range. For example, a saved 7 with a
			// maximum of 5 is shown as 5.
			int best_level 		= Mathf.Clamp(SaveData.GetLeagueLevel(league.id), 0, GameManager.leagueManager.GetMaxLeagueLevel(league.id));
			string best_level_s = LeagueManager.GetLeagueLevelString(best_level);
			
			int si = LeagueManager.GetLeagueRankingCount(league.id, 0);
			
			desc = string.Format( bestString, best_level_s, si );
		}
		else
		{
			string boxerName = GameManager.theAssociation.GetDisplayName(league.boxerForUnlock);
			string lockString 	= StringTable.instance.GetItem( StringTable.StringId.WorldSeries_LockedLeague );
			desc = string.Format( lockString, boxerName );
		}
		
		return desc;
	}

	private void OnMenuGoldLeague ()
	{
		if (!SaveData.GetLeagueUnlocked(_goldLeague.id)) return;
		
		// The selector popup is closed before the league menu is opened.
		GUIEventHandler.instance.EndPopup();
		GUIEventHandler.instance.OnMenuGoldLeague ();
	}

	private void OnMenuSilverLeague ()
	{
		if (!SaveData.GetLeagueUnlocked(_silverLeague.id)) return;
		
		GUIEventHandler.instance.EndPopup();
		GUIEventHandler.instance.OnMenuSilverLeague();
	}

	private void Close()
	{
		GUIEventHandler.instance.EndPopup();
	}
}
