/*
 * Boxer name panel: Next passes the typed name to GUIEventHandler, and Back returns to the face
 * panel.
 */
using UnityEngine;

public class UIPanelBoxerName : UIPanel
{
	public UISpriteTextField	textName;
	
	void OnNext()
	{
		GUIEventHandler.instance.OnRegisterNameNext(textName.Text);
	}
	
	void OnBack()
	{
		GUIEventHandler.instance.BringInBoxerFacePanel();
	}	
}
