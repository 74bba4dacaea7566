/*
 * Player name panel: Next registers the typed name, and Back does nothing.
 */
using UnityEngine;

public class UIPanelPlayerName : UIPanel
{
	public UITextField	nameInput;
	
	public void OnNext()
	{
		GameManager.instance.RegisterPlayerName(nameInput.text);
	}
	
	public void OnBack()
	{
	
	}	
}
