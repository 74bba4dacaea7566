/*
 * Base for tab pages, with empty enable and disable hooks that setTab calls.
 */
using UnityEngine;

public class UITabPanel : UIPanel 
{
	public bool _panelEnable;
	
	public virtual void OnEnablePanel()
	{
		
	}
	
	public virtual void OnDisablePanel()
	{
		
	}
}
