/*
 * Weaving pad button that suspends InputManager touch processing while held and resumes it on
 * release.
 */
using UnityEngine;

[AddComponentMenu("Custom GUI/Weaving Button")]
public class UIWeavingButton : UIButton
{
	public override void OnInput(POINTER_INFO ptr)
	{
		// The base runs first, so a disabled control still gets the base handling before the early
		// return.
		base.OnInput(ptr);
		
		if (!m_controlIsEnabled) return;
		
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.PRESS:
			InputManager.instance.usingTouches = false;
			InputManager.instance.ResetTouches();	// 위빙 패드가 눌려있을 때 스와이핑 노 처리.
			break;
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.RELEASE_OUTSIDE:
			InputManager.instance.usingTouches = true;
			break;
		}
	}
	
}
