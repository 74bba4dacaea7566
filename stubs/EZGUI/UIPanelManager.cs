// Stand-in for the EZ GUI-style UI kit's UIPanelManager: shows one panel at a time. Its panels are the panels on its
// child GameObjects and those given to AddChild or BringIn. BringIn dismisses the current panel (deactivates it) and
// brings the new one in (activates it, see UIPanelBase); Dismiss leaves no current panel. Panels start as the scene
// set them: the scene makes the panels it does not show inactive.
using System.Collections.Generic;
using UnityEngine;

public class UIPanelManager : UIPanelBase
{
	public enum SHOW_MODE
	{
		BringInForward,
		DismissBack
	}

	public static UIPanelManager instance;

	public UIPanelBase CurrentPanel;

	protected List<UIPanelBase> panels = new List<UIPanelBase>();

	void Awake()
	{
		instance = this;
	}

	public void AddChild(GameObject go)
	{
		UIPanelBase panel = go.GetComponent<UIPanelBase>();
		if (null != panel && !panels.Contains(panel))
			panels.Add(panel);
	}

	public void RemoveChild(GameObject go)
	{
		UIPanelBase panel = go.GetComponent<UIPanelBase>();
		panels.Remove(panel);
		if (CurrentPanel == panel)
			CurrentPanel = null;
	}

	public void BringIn(UIPanelBase panel)
	{
		if (null == panel)
			return;
		if (!panels.Contains(panel))
			panels.Add(panel);
		if (CurrentPanel == panel && panel.gameObject.active)
			return;
		if (null != CurrentPanel && CurrentPanel != panel)
			CurrentPanel.StartTransition(SHOW_MODE.DismissBack);
		CurrentPanel = panel;
		panel.StartTransition(SHOW_MODE.BringInForward);
	}

	public void BringIn(string panelName)
	{
		UIPanelBase panel = FindPanel(panelName);
		if (null == panel)
		{
			Debug.LogWarning("UIPanelManager: no panel named " + panelName);
			return;
		}
		BringIn(panel);
	}

	public void Dismiss()
	{
		if (null != CurrentPanel)
			CurrentPanel.StartTransition(SHOW_MODE.DismissBack);
		CurrentPanel = null;
	}

	protected UIPanelBase FindPanel(string panelName)
	{
		foreach (UIPanelBase panel in panels)
		{
			if (null != panel && panel.name == panelName)
				return panel;
		}
		foreach (Transform child in transform)
		{
			UIPanelBase panel = child.GetComponent<UIPanelBase>();
			if (null != panel && panel.name == panelName)
				return panel;
		}
		return null;
	}
}
