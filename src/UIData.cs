/*
 * Holds serializable groups of widget references for the fight screens, filled in through the
 * Unity inspector: the versus HUD, fight results, knockdown overlay, world-series panels, and
 * boxer and match info cards. Most groups expose their public fields through read-only properties
 * and carry no logic. InGameVsUI.Reset puts the HUD back to its start values and clears the
 * mission text through SetMission. BoxerInfoUI.UpdateInfo fills a boxer card from an Athlete. It
 * takes ranking data from the event league manager or the regular league manager, depending on the
 * current game mode name.
 */
using System;
using UnityEngine;

[Serializable]
public class InGameVsUI
{
	public UIPanel _mainPanel;
	public UIMegaPunchButton _megaPunch;
	/// <summary>
	/// Defaults to 8 unless the inspector overrides it. The value is exposed through nameMaxLength
	/// and is not read anywhere in this file.
	/// </summary>
	public int _NameMaxLength = 8;
	public SpriteText _Name1P;
	public SpriteText _Name2P;
	public SpriteText _TimeLeft;
	public SpriteText _Round;
	public UIRageGauge _Rage1P;
	public UIRageGauge _Rage2P;
	public UIProgressBar _hp1P;
	public UIProgressBar _hp2P;
	public UIProgressBar _dp1P;
	public UIProgressBar _dp2P;
	//Armor 
	public UIProgressBar _armor1P;
	public UIProgressBar _armor2P;
	public UIProgressBar _RageGauge1P;
	public UIProgressBar _RageGauge2P;
	public Transform _groupOffline;
	public PackedSprite _flag1P;
	public PackedSprite _flag2P;
	public PackedSprite _hpBar1p;
	public PackedSprite _hpBar2p;
	public SpriteText[] _mission;
	public UIButton _pauseButton;
	public SpriteTextHelper _tips;

	public UIPanel mainPanel { get{ return _mainPanel; } }	
	public int nameMaxLength { get{ return _NameMaxLength; } }
	public UIMegaPunchButton megaPunch { get{ return _megaPunch; } }
	public UIButton pauseButton { get{ return _pauseButton; } }
	public Transform groupOffline { get{ return _groupOffline; }}
	public SpriteText name1P { get{ return _Name1P; } }
	public SpriteText name2P { get{ return _Name2P; } }
	public UIRageGauge rage1P { get{ return _Rage1P; } }
	public UIRageGauge rage2P { get{ return _Rage2P; } }
	public UIProgressBar hp1P { get{ return _hp1P; } }
	public UIProgressBar hp2P { get{ return _hp2P; } }
	public UIProgressBar dp1P { get{ return _dp1P; } }
	public UIProgressBar dp2P { get{ return _dp2P; } }
	public PackedSprite hpBar1p { get{ return _hpBar1p; } }
	public PackedSprite hpBar2p { get{ return _hpBar2p; } }
	public UIProgressBar rageGauge1P {
		get { return _RageGauge1P; }
	}
	public UIProgressBar rageGauge2P {
		get{ return _RageGauge2P; }
	}
	public SpriteText timeLeft { get{ return _TimeLeft; } }
	public SpriteText round { get{ return _Round; } }
	public PackedSprite flag1P { get{ return _flag1P; } }
	public PackedSprite flag2P { get{ return _flag2P; } }
	
	/// <summary>
	/// Each widget is null-checked, so a layout with only some bars assigned still resets. Health
	/// and dp bars return to full (1.0), while rage and armor bars return to empty (0). Rage gauges
	/// also leave rage mode before their value is cleared.
	/// </summary>
	public void Reset()
	{
		if(null != megaPunch)
		{
			megaPunch.Show(false);
		}

		if (null != rage1P)
		{
			rage1P.Rage(false);
			rage1P.Value = 0.0f;
		}
		if (null != rage2P)
		{
			rage2P.Rage(false);
			rage2P.Value = 0.0f;
		}
		if (null != dp1P)
		{
			dp1P.Value = 1.0f;
		}
		if (null != dp2P)
		{
			dp2P.Value = 1.0f;
		}
		if (null != hp1P)
		{
			hp1P.Value = 1.0f;
		}
		if (null != hp2P)
		{
			hp2P.Value = 1.0f;
		}
		//Armor
		if(null != _armor1P)
		{
			_armor1P.Value = 0f;
		}

		if(null != _armor2P)
		{
			_armor2P.Value = 0f;
		}
		
		// An empty string gives SetMission a length of 0, so it deactivates every mission text
		// object as well as blanking it.
		SetMission(String.Empty);
	}
	
	/// <summary>
	/// An empty or null tip hides the helper by scaling it to zero instead of deactivating it. The
	/// text is written only when the tip is non-empty, so a hidden tip keeps its old text until the
	/// next non-empty call.
	/// </summary>
	public void setTips( string tip)
	{
		if( string.IsNullOrEmpty(tip) )
			_tips.transform.localScale = Vector3.zero;
		else
		{
			_tips.transform.localScale = Vector3.one;
			_tips.setText( tip );
		}
	}
	
	/// <summary>
	/// Leaves everything untouched when no mission array is assigned. Otherwise it writes the same
	/// string to each entry.
	/// </summary>
	public void SetMission(string str)
	{
        if (_mission == null)
            return;

		// Visibility follows the text: for example "Win by KO" shows all entries, and "" hides
		// them.
		bool enable = (str.Length > 0);
		foreach(SpriteText text in _mission)
		{
			text.Text = str;
			// SetActiveRecursively switches the text object and all of its children on or off
			// together.
			text.gameObject.SetActiveRecursively(enable);
		}
	}
}

[Serializable]
public class FightResultUI
{
	public GameObject _Win;
	public GameObject _Lose;
	public GameObject _OffenseScore;
	public GameObject _DefenseScore;
	public GameObject _BonusScore;
	public GameObject _RankingPoint;
	public GameObject _MissionComplete;
	public GameObject _MissionFail;
	public GameObject _Level;
	public UIPanel _NextPanel;
	
	public UIButton _RetryButton;
	public UIButton _ChampionButton;
	public UIButton _NextButton;
	
	public GameObject win { get {return _Win;} }
	public GameObject lose { get {return _Lose;} }
	public GameObject offenseScore { get {return _OffenseScore;} }
	public GameObject defenseScore { get {return _DefenseScore;} }
	public GameObject missionComplete { get {return _MissionComplete;} }
	public GameObject missionFail { get {return _MissionFail;} }
	public GameObject bonusScore { get {return _BonusScore;} }
	public GameObject level { get {return _Level;} }
	public GameObject rankingPoint { get { return _RankingPoint; } }
	
	public UIPanel nextPanel { get {return _NextPanel;} }
	
	public UIButton retryButton { get { return _RetryButton; } }
	public UIButton championButton { get { return _ChampionButton; } }
	public UIButton nextButton { get { return _NextButton; } }
}

[Serializable]
public class FightResultNextUI
{
	public UIPanel _QuickMatch;
	public UIPanel _WorldSeries;
	public UIPanel quickMatch{ get { return _QuickMatch; } }
	public UIPanel worldSeries{ get { return _WorldSeries; } }
}

/// <summary>
/// Unlike the other groups, these fields are read directly, with no wrapper properties.
/// </summary>
[Serializable]
public class InGameDownUI
{
	public UIPanel mainPanel;
	public Transform stunOverlay1;
	public Transform stunOverlay2;
}

[Serializable]
public class WorldSeriesUI
{
	public UIPanel _LeagueSelectPanel;
	public UIPopupCareer _ContinuePanel;
	public UIPanel _NextMatchPanel;
	
	public UIPanel nextMatchPanel{get { return _NextMatchPanel;}}
	public UIPopupCareer continuePanel{get{ return _ContinuePanel;}}
	public UIPanel leagueSelectPanel{get{return _LeagueSelectPanel;} }
}

#region Info

[Serializable]
public class MainStatsUI
{
	public SpriteText _name;
	public PackedSprite _flag;
	
	public SpriteText name{get { return _name;} }
	public PackedSprite flag{get { return _flag;} }
}
	
[Serializable]
public class BoxerInfoUI
{
	public SpriteText _name;
	public SpriteText _ranking;
	public SpriteText _records;
	public PackedSprite _flag;
	public StatInfoUI _stats;
	
	/// <summary>
	/// Shows the league entry at index 0. UpdateInfo calls this overload only when the boxer is the
	/// player.
	/// </summary>
	protected void UpdateRankingInfo()
	{
		LeagueEntry entry;
		// The mode names "EVENT_MANAGE" and "EVENT_LEAGUE" select the event league manager. Any
		// other mode reads from the regular league manager.
		if(GameManager.instance.curGameMode.modeName.Equals("EVENT_MANAGE")||GameManager.instance.curGameMode.modeName.Equals("EVENT_LEAGUE"))
			entry = GameManager.eventLeagueManager.GetEntryByIndex(0);
		else
			entry = GameManager.leagueManager.GetEntryByIndex(0);
		UpdateRankingInfo(entry);
	}
	
	protected void UpdateRankingInfo(string enemyName)
	{
		LeagueEntry entry;
		if(GameManager.instance.curGameMode.modeName.Equals("EVENT_MANAGE")||GameManager.instance.curGameMode.modeName.Equals("EVENT_LEAGUE"))
			entry = GameManager.eventLeagueManager.GetEntryByName(enemyName);
		else
			entry = GameManager.leagueManager.GetEntryByName(enemyName);
		UpdateRankingInfo(entry);
	}
	
	/// <summary>
	/// A null entry, such as a name the league lookup did not find, leaves the ranking and record
	/// texts as they were.
	/// </summary>
	protected void UpdateRankingInfo(LeagueEntry entry)
	{
		if(entry == null)
			return;
		
		if(null != _ranking)
		{
			_ranking.Text = GameEventHandler.GetRankingString(entry.rankingIndex);
		}
		
		if(null != _records)
		{
			_records.Text = GameEventHandler.GetRecordString(entry.ko,entry.tko,entry.lose);
		}
	}
	
	public void UpdateInfo(Athlete boxer)
	{
		if(null != _name)
		{
			_name.Text = boxer.displayName;
		}
		
		// _stats is used without a null check, unlike the name, ranking and record fields.
		_stats.SetUpgrades(boxer.upgrades);
		
		// The player's card reads entry 0. An opponent is looked up by displayName in the two
		// event modes and by name in every other mode.
		if(GameManager.instance.IsPlayer(boxer))
		{
			UpdateRankingInfo();
		}
		else
		{
			if(GameManager.instance.curGameMode.modeName.Equals("EVENT_MANAGE")||GameManager.instance.curGameMode.modeName.Equals("EVENT_LEAGUE"))
				UpdateRankingInfo(boxer.displayName);
			else
				UpdateRankingInfo(boxer.name);
		}
		
		GUIEventHandler.SetFlagCountry(_flag,boxer.country);
	}
}


[Serializable]
public class MatchInfoUI
{
	public BoxerInfoUI boxer1P;
	public BoxerInfoUI boxer2P;
	public PackedSprite locked;
	public UIButton delete;
	public PackedSprite challenger;
	public GameObjAnimator1 missionSign;
	public SpriteText[] missionName;
	public SpriteText[] missionDesc;
	public GameObject completeGrade;
	/// <summary>
	/// Returns the same array as missionDesc, so both names refer to the same text objects.
	/// </summary>
	public SpriteText[] unlockDesc { get{ return missionDesc;} }
	
}
#endregion
