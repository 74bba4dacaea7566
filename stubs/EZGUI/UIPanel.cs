// Stand-in for the EZ GUI-style UI kit's UIPanel: the usual panel (see UIPanelBase); it can take pointer input too.
public class UIPanel : UIPanelBase, IUIObject
{
	protected bool m_controlIsEnabled = true;

	// A plain panel does nothing with input; panels that follow the pointer override this.
	public virtual void OnInput(POINTER_INFO ptr)
	{
	}
}
