/*
 * Tutorial popup built on the ad panel base. The instance property creates it from a tagged
 * resource, and Awake registers it and sets up its prefabs and buttons. It opens through the GUI
 * handler's BeginPopup with a false argument.
 */
using UnityEngine;

public class UIPopupTutorial : UIAdPanel 
{
	protected static UIPopupTutorial _instance = null;
	protected bool dirty = false;
	
	static public UIPopupTutorial instance
	{
		get
		{
			if ( _instance == null ) 
			{
				GameObject	go = (GameObject)ResourceManager.instance.FindResourceWithTag("PopupTutorial");	
				if ( null != go ) CommonAction.CreateGameObjectAndAttach(go, UIPanelManager.instance.gameObject);
			}
			return _instance;
        }
	}
	
	void Awake()
	{
		_instance = this;
		InitPrefabs();
		InitButtons();
	}
	
	protected override string	GetEffectTag()
	{
		return "tutorial";
	}
	
	protected override void	BringIn()
	{
		GUIEventHandler.instance.BeginPopup(this, false);
	}

	void OnDisable()
	{
		// m_started comes from the base panel, and Clear is skipped while it is unset.
		if( !m_started ) return;

		Clear();
	}	
}
