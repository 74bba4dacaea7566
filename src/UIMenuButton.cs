/*
 * Extends UIButton with its own input handling. OnInput maps pointer events to hover, pressed and
 * normal states, and plays the over sound when hover is entered. It then invokes methodToInvoke on
 * scriptWithMethodToInvoke with a delay and notifies changeDelegate. This happens on the
 * whenToInvoke event, or, for a repeating button, on every event while it is pressed. SetState
 * forces index 3 when the control is disabled.
 */
using UnityEngine;

public class UIMenuButton : UIButton 
{
	public UIMenuButton()
	{
	}
	
	public override void OnInput( POINTER_INFO ptr )
	{
		if( inputDelegate != null )
			inputDelegate( ref ptr);
		
		switch( ptr.evt )
		{
		case POINTER_INFO.INPUT_EVENT.MOVE:
			if( m_ctrlState != CONTROL_STATE.OVER )
			{
				SetControlState( CONTROL_STATE.OVER );						// hover
				
				if( null != soundOnOver )
					soundOnOver.PlayOneShot(soundOnOver.clip);
			}
			break;
			
		case POINTER_INFO.INPUT_EVENT.PRESS:
		case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
			SetControlState( CONTROL_STATE.ACTIVE );						// pressed
			break;
			
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			{
				// After a release or tap, a non-touchpad pointer stays in hover, while a touchpad
				// returns to normal.
				if(UIManager.instance.pointerType != UIManager.POINTER_TYPE.TOUCHPAD)
				{
					SetControlState( CONTROL_STATE.OVER );		// hover
				}
				else
				{
					SetControlState( CONTROL_STATE.NORMAL );						// normal
				}
			}
			break;
		case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
			SetControlState( CONTROL_STATE.NORMAL );						// normal
			break;
		}
		
		// repeat 대응함
		if( repeat )
		{
			if( m_ctrlState != CONTROL_STATE.ACTIVE )
				return;
		}
		else if( ptr.evt != whenToInvoke )
			return;
		
		// The click sound plays only on the whenToInvoke event, so repeat invokes on other events
		// are silent.
		if( ptr.evt == whenToInvoke && null != soundOnClick )
			soundOnClick.PlayOneShot(soundOnClick.clip);
		
		// 스크립트의 함수 호출
		if( null != scriptWithMethodToInvoke )
			scriptWithMethodToInvoke.Invoke( methodToInvoke, delay );
		
		// 외부에 알림
		if( null != changeDelegate )
			changeDelegate( this );
	}
	
	public override void SetState( int index )
    {
        if (false == controlIsEnabled)
        {
            // A disabled control always shows state 3, whatever index was requested.
            index = 3;
        }

		base.SetState( index );
	}
}
