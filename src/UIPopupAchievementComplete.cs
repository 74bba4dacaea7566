/*
 * Shows a popup for a completed achievement with its name, reward text and reward icon. Begin
 * stores the achievement and sets a dirty flag, and the texts are filled on the next Update.
 * Closing takes the next completed achievement from the achievement manager's queue and shows it
 * in the same popup, so several completions appear one after another. Only when the queue is empty
 * does the popup end and the stored callback run.
 */
using UnityEngine;

public class UIPopupAchievementComplete : UIPanel
{
	public SpriteText _name;
	public SpriteText _rewardName;
	public PackedSprite _rewardIcon;

	protected MonoBehaviour scriptWithMethodToInvoke = null;
	protected string		methodToInvoke = null;

	protected AchievementData _achievement = null;
	protected bool			dirty = false;
	
	public void Begin(AchievementData achievement, MonoBehaviour script, string method)
	{
		scriptWithMethodToInvoke = script;
		methodToInvoke = method;
		
		// The one-argument Begin leaves the callback untouched, so queued achievements keep the
		// callback set by the first call.
		Begin(achievement);
	}

	public void Begin(AchievementData achievement)
	{
		dirty = true;
		
		_achievement = achievement;

		GUIEventHandler.instance.BeginPopup(this);
	}
	
	void	Update()
	{
		if( dirty )
		{
			UpdateName();
			UpdateReward();
			
			dirty = false;
		}
	}
	
	void	UpdateName()
	{
		if( null == _name ) return;

		string		strFormat = StringTable.instance.GetItem(StringTable.StringId.Menu_AchievementListName);
		string		str = string.Format(strFormat, _achievement.name);
					
		_name.Text = str;
	}
	
	void	UpdateReward()
	{
		if( null == _rewardName ) return;
				
		StringTable.StringId	strIndex = StringTable.StringId.Menu_PopUp_AchievementMissionReward;
		
		// Reward types other than Cash and Item keep the generic reward format.
		switch( _achievement.rewardType )
		{
		case AchievementData.eRewardType.Cash:
			strIndex = StringTable.StringId.Menu_PopUp_AchievementMissionRewardCash;
			break;
			
		case AchievementData.eRewardType.Item:
			strIndex = StringTable.StringId.Menu_PopUp_AchievementMissionRewardItem;
			break;
		}
		
		string		strFormat = StringTable.instance.GetItem(strIndex);
		string		str = string.Format(strFormat, _achievement.rewardText);
				
		_rewardName.Text = str;

		if( null != _rewardIcon )
		{
			// The icon animation index is the reward type's enum value.
			_rewardIcon.PlayAnim((int)_achievement.rewardType);
		}
	}

	public void OnOK()
	{
		Close();		
	}

	public void Close()
	{
		AchievementData		complete = GameManager.instance.achievementManager.DequeueComplete();
		
		if( null != complete )
		{
			Begin(complete);
			return;		
		}		
		
		GUIEventHandler.instance.EndPopup();
		
		// Runs once, after the last queued achievement has been shown.
		if( null != scriptWithMethodToInvoke && 0 < methodToInvoke.Length )
		{
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0);
		}		
	}
}
