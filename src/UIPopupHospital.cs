/*
 * Shows the current cure fee and cure effect, and passes OK to the GUI handler's cure action. When
 * no popup exists, the instance property instantiates the tagged prefab under the panel manager.
 * The property only returns that new popup if its Awake has already set the static instance. Close
 * and cancel both just end the popup.
 */
using UnityEngine;

public class UIPopupHospital : UIPanel {
	public SpriteText[]		_DescTextFee = null;
	public SpriteText[]		_DescTextEffect = null;
	
	protected static UIPopupHospital _instance = null;
   
   static public UIPopupHospital instance
   {
		get
		{
			if (_instance == null) 
			{
				GameObject	go = (GameObject)ResourceManager.instance.FindResourceWithTag("PopupHospital");	
				if ( null != go ) CommonAction.CreateGameObjectAndAttach(go, UIPanelManager.instance.gameObject);
			}
			return _instance;
        }
	}
	
	void Awake()
	{
		_instance = this;	
	}	
	
	public void Refresh()
	{
		int		fee;
		
		// In event-manage mode the fee comes from the event league manager, otherwise from the
		// regular league manager.
		if ( GameModeID.EVENT_MANAGE == GameManager.instance.curGameMode.modeID)
			fee = GameManager.eventLeagueManager.cureFee;
		else
			fee = GameManager.leagueManager.cureFee;
						
		int			cure = Constants.instance.cureValue;
		string		strFormat = string.Empty;
		string		str = string.Empty;
		
		strFormat = StringTable.instance.GetItem(StringTable.StringId.WorldSeries_CureFee);
		str = string.Format(strFormat, fee);
		
		if( null != _DescTextFee )
		{
			foreach( SpriteText txt in _DescTextFee )
				txt.Text = str;
		}
		
		strFormat = StringTable.instance.GetItem(StringTable.StringId.WorldSeries_CureEffect);
		str = string.Format(strFormat, cure);
		
		if( null != _DescTextEffect )
		{
			foreach(SpriteText txt in _DescTextEffect )
				txt.Text = str;		
		}
	}
	
	public void	Begin()
	{
		GUIEventHandler.instance.BeginPopup(this);
		
		Refresh();
	}
	
	public void OnOK()
	{
		GUIEventHandler.instance.OnWorldSeriesCure();
	}
	
	public void Close()
	{
		OnCancel();
	}
	
	public void OnCancel()
	{
		GUIEventHandler.instance.EndPopup();
	}
}
