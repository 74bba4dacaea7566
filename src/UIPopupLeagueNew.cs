/*
 * Shows the selected league's title when starting a league. For the level chosen by one of three
 * buttons, it shows either that level's prize money and items or a locked message. The highest
 * unlocked level comes from save data. Levels above it show lock icons, and OK ignores them. Begin
 * reads the league and its unlocked level before calling SelectLevel, which needs both.
 */
using UnityEngine;

public class UIPopupLeagueNew : UIPopupPanel {
	public SpriteTextHelper	txtTitle = null;
	public SpriteText		txtDesc = null;
	public GameObject[]		lockedIcons = null;
	
	protected LeagueInfo			leagueInfo = null;
	protected LeagueLevelData		levelData = null;
	protected int					maxLv;
	protected int					level;
		
	void	UpdateLockedIcons()
	{
		int		i = 0;
		
		foreach( GameObject lockedIcon in lockedIcons )
		{
			// Icon i is shown for each index above maxLv. With maxLv 1, only the icon at index 2
			// is visible.
			lockedIcon.transform.localScale = i > maxLv? Vector3.one : Vector3.zero;
			i++;
		}
	}
	
	void	UpdateTitleText()
	{
		if( null == txtTitle ) return;

		txtTitle.Refresh(leagueInfo.displayName);
	}
	
	void	UpdateDescText()
	{
		bool			locked = level > maxLv;
		string			strResult;
		
		if( locked )
		{
			// The locked message is formatted with the name of the level just below the chosen
			// one.
			strResult = string.Format(
				StringTable.instance.GetItem(StringTable.StringId.WorldSeries_LockedLevel),
				LeagueManager.GetLeagueLevelString(level - 1));
		}		
		else
		{
			string		lvStr = LeagueManager.GetLeagueLevelString(level);
			string		items = string.Empty;
		
			foreach( int id in levelData.prizeItems )
			{
				ShopItemInfo item = ShopData.instance.GetItemInfo(id);
				if( null == item ) continue;
				
				// The first item starts the list and later ones are appended after a comma, giving
				// text such as "Bat, Glove +2".
				if( string.IsNullOrEmpty(items) )
				{
					if( !item.purchased )
						items = item.displayName;
					else
					{
						// A purchased item shows its next upgrade, held at the max: 3 of 3 stays
						// "+3".
						int count = item.UpgradeCount >= item.maxUpgradeCount ? item.UpgradeCount : item.UpgradeCount + 1;
						items = string.Format("{0} +{1}", item.displayName, count);
					}
				}
				else
				{
					if( !item.purchased )
						items += string.Format(", {0}", item.displayName);
					else
					{
						int count = item.UpgradeCount >= item.maxUpgradeCount ? item.UpgradeCount : item.UpgradeCount + 1;
						items += string.Format(", {0} +{1}", item.displayName, count);
					}				
				}
			}
						
			strResult = string.Format(
				StringTable.instance.GetItem(StringTable.StringId.UIText_Pop_Des_SelectLeagueLevel_02),
				lvStr, levelData.prizeMoney, items);
		}

		txtDesc.Text = strResult;
	}
	
	void	SelectLevel(int lv)
	{
		level = lv;
		levelData = leagueInfo.GetLevelData(lv);
		
		UpdateDescText();
		UpdateLockedIcons();
	}
	
	public override void Begin()
	{
		string		leagueID = GUIEventHandler.instance.selectedLeague;
		leagueInfo = Constants.instance.GetLeagueInfo(leagueID);
		maxLv = SaveData.GetLeagueLevel(leagueID);
		
		base.Begin();
				
		SelectLevel(0); // Select Level_1 when panel appears.
		UpdateTitleText();
	}
	
	void OnSelectLevel0()
	{
		SelectLevel(0);
	}
	
	void OnSelectLevel1()
	{
		SelectLevel(1);
	}
	
	void OnSelectLevel2()
	{	
		SelectLevel(2);
	}
	
	void OnOK()
	{
		// A locked level leaves the popup open.
		if( level > maxLv ) return;
		
		End();
		
		// The popup ends before the new league is created and the game switches to league mode.
		GameManager.instance.NewLeague(GUIEventHandler.instance.selectedLeague, level);
		GameManager.instance.ChangeToLeagueMode();
	}
	
	void OnClose()
	{
		GUIEventHandler.instance.EndPopup();
	}
	
	void Close()
	{
		OnClose();
	}
}
