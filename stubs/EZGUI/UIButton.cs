// Stand-in for the EZ GUI-style UI kit's UIButton: a pressable control; its states are kept as numbers, nothing is drawn.
// See AutoSpriteControlBase for Press()/SendInput().
using UnityEngine;

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DOWN,
		FOCUS
	}

	public AudioSource soundOnClick;
	public AudioSource soundOnOver;

	// With repeat set, every event while the button is held down (ACTIVE) calls the method.
	public bool repeat;

	protected CONTROL_STATE m_ctrlState = CONTROL_STATE.NORMAL;

	// The state index last shown (3 is the disabled look, as in the kit).
	protected int m_stateShown;

	public override bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set
		{
			m_controlIsEnabled = value;
			SetState((int)m_ctrlState);
		}
	}

	public void SetControlState(CONTROL_STATE s)
	{
		m_ctrlState = s;
		SetState((int)s);
	}

	public virtual void SetState(int index)
	{
		m_stateShown = m_controlIsEnabled ? index : 3;
	}

	public override void OnInput(POINTER_INFO ptr)
	{
		if (!m_controlIsEnabled)
			return;

		if (inputDelegate != null)
			inputDelegate(ref ptr);

		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.PRESS:
			SetControlState(CONTROL_STATE.ACTIVE);
			break;
		case POINTER_INFO.INPUT_EVENT.MOVE:
			if (m_ctrlState != CONTROL_STATE.OVER)
			{
				SetControlState(CONTROL_STATE.OVER);
				if (null != soundOnOver)
					soundOnOver.PlayOneShot(soundOnOver.clip);
			}
			break;
		case POINTER_INFO.INPUT_EVENT.TAP:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
		case POINTER_INFO.INPUT_EVENT.RELEASE_OUTSIDE:
		case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
			SetControlState(CONTROL_STATE.NORMAL);
			break;
		}

		if (repeat ? m_ctrlState != CONTROL_STATE.ACTIVE : ptr.evt != whenToInvoke)
			return;

		if (ptr.evt == whenToInvoke && null != soundOnClick)
			soundOnClick.PlayOneShot(soundOnClick.clip);

		InvokeMethod();
	}
}
