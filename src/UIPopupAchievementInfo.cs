/*
 * Popup that shows one achievement's name, reward, description and progress. Begin stores the data
 * and opens the popup, and the next Update fills every assigned text once before clearing the
 * dirty flag; unassigned text fields are skipped.
 */
using UnityEngine;

public class UIPopupAchievementInfo : UIPanel {
	public SpriteText	_name;
	public SpriteText	_reward;
	public SpriteText	_desc;
	public SpriteText	_complete;
	public PackedSprite _coin;
	
	protected AchievementData	_achievement;
	protected bool				dirty = false;
	
	public void Begin( AchievementData achievement )
	{
		_achievement = achievement;
		dirty = true;
		
		GUIEventHandler.instance.BeginPopup( this );
	}
	
	void Update()
	{
		if( dirty )
		{
			UpdateName();
			UpdateReward();
			UpdateDesc();
			UpdateComplete();
			
			dirty = false;
		}
	}
	
	void UpdateName()
	{
		if( null == _name ) return;
		
		string format = StringTable.instance.GetItem( StringTable.StringId.Menu_PopUp_AchievementMissionNameData );
		string text = string.Format( format, _achievement.name );
		_name.Text = text;
	}
	
	void UpdateReward()
	{
		if( null == _reward ) return;
		
		StringTable.StringId rewardStringId = StringTable.StringId.Menu_PopUp_AchievementMissionReward;
		
		// Reward types other than Cash and Item keep the generic reward format.
		switch( _achievement.rewardType )
		{
			case AchievementData.eRewardType.Cash : rewardStringId = StringTable.StringId.Menu_PopUp_AchievementMissionRewardCash; break;
			case AchievementData.eRewardType.Item : rewardStringId = StringTable.StringId.Menu_PopUp_AchievementMissionRewardItem; break;
		}
		
		string format = StringTable.instance.GetItem( rewardStringId );
		string text = string.Format( format, _achievement.rewardText );
		_reward.Text = text;
		
		// The coin animation is picked by the reward type's integer value, so the sprite's
		// animation order must follow the enum.
		if( null != _coin ) _coin.PlayAnim( (int)_achievement.rewardType );
	}
	
	void UpdateDesc( )
	{
		if( null == _desc ) return;
		
		_desc.Text = StringTable.instance.GetItem( _achievement.descID );
	}
	
	void UpdateComplete( )
	{
		if( null == _complete ) return;
		
		string format = StringTable.instance.GetItem( StringTable.StringId.Menu_PopUp_AchievementMissionRate );
		// The format receives current progress as argument 0 and the target count as argument 1,
		// for example 3 and 10.
		string text = string.Format( format, _achievement.cur, _achievement.count );
		_complete.Text = text;
	}
	
	void Close()
	{
		GUIEventHandler.instance.EndPopup();
	}
	
}
