/*
 * Stats panel that does its updates on the first Update after each enable. It refreshes the status
 * display, runs the status button's OnEnable again, and sets the flag from the saved player
 * country. Its buttons forward to GUIEventHandler.
 */
using UnityEngine;

public class	UIPanelStats : UIPanel
{
	public PackedSprite		spriteFlag;
	public UIStatusUpdater status;
	public UIStatusButton	button;
	
	protected bool		dirty = false;

	void OnEnable()
	{
		dirty = true;
	}
	
	void Update()
	{		
		if (dirty)
		{
			// 갱신이 필요한 UI들만.
			if (null != status)
			{
				status.Refresh();
			}
			
			if (null != button)
			{
				// Sending OnEnable makes the button recompute its visibility.
				button.SendMessage("OnEnable");
			}
			
			GUIEventHandler.SetFlagCountry(spriteFlag, SaveData.GetPlayerCountry());

			dirty = false;
		}
	}	
	
	void OnButtonLevelUp()
	{
		GUIEventHandler.instance.PopupLevelUp();
  	}
	
	void OnBack()
	{
		GUIEventHandler.instance.GotoMainMenu();
  	}
	
	void OnButtonStatusUp()
	{
		GUIEventHandler.instance.PopupStatus();
	}
	
	void OnButtonGameCenter()
	{
		GUIEventHandler.instance.ShowLeaderBoard();
	}
}
