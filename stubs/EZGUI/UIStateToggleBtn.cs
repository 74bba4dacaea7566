// Stand-in for the EZ GUI-style UI kit's UIStateToggleBtn: a button that steps through its states on each press
// (whenToInvoke), then calls its method; see AutoSpriteControlBase for Press()/SendInput().
public class UIStateToggleBtn : AutoSpriteControlBase
{
	// One name a state; a press moves to the next one, after the last back to the first.
	public string[] states = { "On", "Off" };

	protected int curStateIndex;

	public int StateNum
	{
		get { return curStateIndex; }
	}

	public virtual void SetToggleState(int s)
	{
		if (states.Length == 0)
			return;
		curStateIndex = ((s % states.Length) + states.Length) % states.Length;
	}

	public override void OnInput(POINTER_INFO ptr)
	{
		if (!m_controlIsEnabled)
			return;

		if (inputDelegate != null)
			inputDelegate(ref ptr);

		if (ptr.evt != whenToInvoke)
			return;

		SetToggleState(curStateIndex + 1);
		InvokeMethod();
	}
}
