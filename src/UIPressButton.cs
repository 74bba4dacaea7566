/*
 * Hold-to-repeat button that, on every frame while pressed, sends its method a value scaled by the
 * frame time.
 */
using UnityEngine;

[AddComponentMenu("Custom GUI/Press Button")]
public class UIPressButton : UIButton
{	
	public float ValueForMethod;
	
	protected bool _Pressed = false;
	
	public bool	pressed { get { return _Pressed; } }
	
	private void	Update()
	{
		if (pressed && null != scriptWithMethodToInvoke)
		{
			// Scaling by deltaTime makes the total sent per second about ValueForMethod; for
			// example, 120 at 60 fps sends 2 per frame.
			float param = ValueForMethod * Time.deltaTime;
			
			scriptWithMethodToInvoke.SendMessage(methodToInvoke, param);
		}
	}
	
	public override void OnInput(POINTER_INFO ptr)
	{
		if (!m_controlIsEnabled) return;
		
		// Only press and release events are handled here; other events leave the pressed state
		// unchanged.
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.PRESS:	
			_Pressed = true;
			
			if (soundOnClick != null)
			{
				soundOnClick.PlayOneShot(soundOnClick.clip);
			}
			SetControlState(CONTROL_STATE.ACTIVE);	
			break;
		case POINTER_INFO.INPUT_EVENT.RELEASE_OUTSIDE:
		case POINTER_INFO.INPUT_EVENT.RELEASE:	
			SetControlState(CONTROL_STATE.NORMAL);
			_Pressed = false;
			break;	
		}
	}
}
