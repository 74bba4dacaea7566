// Stand-in for the EZ GUI-style UI kit's AutoSpriteControlBase: base of the controls (delegates, the script method to call,
// the enabled flag) and the stand-in's touch entry.
//
// Stand-in entry (the start and the tests use it instead of a touch screen):
//   control.Press()              a quick touch: a PRESS then a TAP, each given to OnInput, as the kit delivers a tap
//   control.SendInput(evt)       one pointer event (e.g. RELEASE after a PRESS to let go of a held button)
// A control ignores them while it is disabled (controlIsEnabled false), its GameObject is inactive or
// UIManager.instance.blockInput is set. The base controls then run the input delegate, act, and on whenToInvoke
// (TAP unless set) call methodToInvoke on scriptWithMethodToInvoke (at once, or through Invoke after delay seconds;
// nothing when scriptWithMethodToInvoke is null) and then the value-changed delegate.
using UnityEngine;

public class AutoSpriteControlBase : SpriteRoot, IUIObject
{
	public EZInputDelegate inputDelegate;
	public EZValueChangedDelegate changeDelegate;

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public float delay;

	protected bool m_controlIsEnabled = true;

	public virtual bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	public void Press()
	{
		SendInput(POINTER_INFO.INPUT_EVENT.PRESS);
		SendInput(POINTER_INFO.INPUT_EVENT.TAP);
	}

	public void SendInput(POINTER_INFO.INPUT_EVENT evt)
	{
		if (!m_controlIsEnabled || !gameObject.active || UIManager.instance.blockInput)
			return;
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = evt;
		OnInput(ptr);
	}

	public virtual void OnInput(POINTER_INFO ptr)
	{
		if (inputDelegate != null)
			inputDelegate(ref ptr);
	}

	// Calls methodToInvoke on scriptWithMethodToInvoke, then the value-changed delegate.
	protected void InvokeMethod()
	{
		if (null != scriptWithMethodToInvoke && !string.IsNullOrEmpty(methodToInvoke))
		{
			if (delay > 0f)
				scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
			else if (!Engine.Message(scriptWithMethodToInvoke, methodToInvoke))
				Debug.LogError("Trying to Invoke method: " + scriptWithMethodToInvoke.GetType().Name + "." + methodToInvoke + " couldn't be called.");
		}
		if (changeDelegate != null)
			changeDelegate(this);
	}
}
