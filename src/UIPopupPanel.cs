/*
 * Base popup whose Begin and End open and close it through the GUI event handler.
 */
using UnityEngine;

public class UIPopupPanel : UIPanel {
	public UIPopupPanel()
	{
	}
	
	public virtual void Begin()
	{
		GUIEventHandler.instance.BeginPopup(this);
	}
	
	public virtual void End()
	{
		GUIEventHandler.instance.EndPopup();
	}
	
	void OnClose()
	{
		End();
	}
}
