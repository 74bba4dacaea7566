/*
 * Displays one achievement in a scroll list as a reward icon, a name and a completion percentage.
 * The name and rate use a string-table format chosen by whether the achievement is complete, in
 * progress or untouched. Child widgets are looked up in Update by "Name" or "Rate" in their object
 * names, and Update stops once both texts are found. Later, the panel refreshes the name and rate
 * by invoking the private methods by name. The data field is read as AchievementData.
 */
using System;
using UnityEngine;

public class UIAchievementListItem : UIListItem
{
	protected PackedSprite _iconReward = null;
	protected SpriteText _textName = null;
	protected SpriteText _textRate = null;
	
	void Update()
	{
		// Until both texts are found, the lookup and the first fill repeat every frame.
		if( null != _textName && null != _textRate ) return;
		
		SpriteText[]	children = GetComponentsInChildren<SpriteText>();

		foreach( SpriteText child in children )
		{
			// A child whose name contains both substrings is taken as the name text.
			if( -1 != child.name.IndexOf("Name") )
			{
				_textName = child;
			}
			
			else if( -1 != child.name.IndexOf("Rate") )
			{
				_textRate = child;
			}
		}

		_iconReward = GetComponentInChildren(typeof(PackedSprite)) as PackedSprite;
		
		UpdateRewardIcon();
		UpdateName();
		UpdateRate();
	}
	
	void UpdateRewardIcon()
	{
		if( null == data || null == _iconReward ) return;
		
		AchievementData achievement = data as AchievementData;

		_iconReward.PlayAnim((int)achievement.rewardType);
	}
	
	void UpdateName()
	{
		if( null == data || null == _textName ) return;
		
		AchievementData achievement = data as AchievementData;
		
		bool	complete = SaveData.GetAchievementComplete(achievement._id);
		// Completion is checked first, so a complete achievement with cur above zero still uses
		// the complete format.
		bool	bInProgress = achievement.cur > 0;

		StringTable.StringId  strId = StringTable.StringId.Menu_AchievementListName;
		
		if( complete ) strId = StringTable.StringId.Menu_AchievementListNameComplete;
		else if( bInProgress ) strId = StringTable.StringId.Menu_AchievementListNameProgess;
		
		string	strFormat = StringTable.instance.GetItem(strId);
		

		_textName.Text = string.Format(strFormat, achievement.name);
	}
	
	void UpdateRate()
	{
		if( null == data || null == _textRate ) return;
		
		AchievementData achievement = data as AchievementData;
		
		bool	complete = SaveData.GetAchievementComplete(achievement._id);
		bool	bInProgress = achievement.cur > 0;
		
		StringTable.StringId  strId = StringTable.StringId.Menu_AchievementListRate;
		
		if( complete ) strId = StringTable.StringId.Menu_AchievementListRateComplete;
		else if( bInProgress ) strId = StringTable.StringId.Menu_AchievementListRateProgess;
		
		string	strFormat = StringTable.instance.GetItem(strId);
		
		// Rounds up, so 12.1 percent shows as 13.
		_textRate.Text = string.Format(strFormat, Mathf.CeilToInt(achievement.percentComplete));
	}
}
