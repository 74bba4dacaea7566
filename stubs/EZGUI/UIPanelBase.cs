// Stand-in for the EZ GUI-style UI kit's UIPanelBase: a panel brought in or dismissed by activating or deactivating its
// GameObject tree (no transition is played). Start runs Init once; bringing a panel in starts it if it has not started.
using UnityEngine;

public class UIPanelBase : MonoBehaviour
{
	protected bool m_started;

	public virtual void Start()
	{
		if (m_started)
			return;
		m_started = true;
		Init();
	}

	protected virtual void Init()
	{
	}

	public void StartTransition(UIPanelManager.SHOW_MODE mode)
	{
		bool show = (mode == UIPanelManager.SHOW_MODE.BringInForward);
		gameObject.SetActiveRecursively(show);
		if (show)
			Start();
	}
}
