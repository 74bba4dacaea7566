/*
 * Tab button that stores its tab index and an owner to notify. When the configured input event
 * arrives, it sends "OnTabClick" to the owner with its index. SetClickStatus shows the on object
 * or the off object depending on whether the index matches.
 */
using UnityEngine;

public class UITabButton : UIButton
{
	public GameObject _btnTabOn;
	public GameObject _btnTabOff;    
	protected int	tabPosition = -1;
	
	/// <summary>
	/// Must be called before clicks are handled, or tabPosition stays -1 and no message target is
	/// set.
	/// </summary>
	public void setTabData(int position, MonoBehaviour invokeObj)
	{
		tabPosition = position;
		scriptWithMethodToInvoke = invokeObj;	        		
		methodToInvoke = "OnTabClick";		
	}
	
	public void SetClickStatus(int index)
	{
		bool onStatus = false;
	
		if(index == tabPosition)
		{
			onStatus = true;
		}
		else
		{
			onStatus = false;
		}
			
			
		if( _btnTabOff )	CommonAction.Show(_btnTabOff.transform, !onStatus);
		if( _btnTabOn  )	CommonAction.Show(_btnTabOn.transform, onStatus); 
	}
	
	public override void OnInput( POINTER_INFO ptr  )
	{	
		if(m_controlIsEnabled == false) return;
		
		if (inputDelegate != null) inputDelegate(ref ptr);

	
		switch(ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.PRESS :
			SetControlState(CONTROL_STATE.DOWN);
			break;

		case POINTER_INFO.INPUT_EVENT.DRAG :		
		case POINTER_INFO.INPUT_EVENT.RELEASE :
			// When the pointer is not over UI, the button returns to normal; otherwise it stays
			// focused.
			if ( UIManager.instance.pointerType != UIManager.POINTER_TYPE.UI )
			{
				SetControlState(CONTROL_STATE.NORMAL);
			}
			else
				SetControlState(CONTROL_STATE.FOCUS);
			break;
		}
		
		if (repeat)
		{
			if (m_ctrlState != CONTROL_STATE.DOWN) return;	// Do not process unless button is pressed.
		}
		else if (ptr.evt != whenToInvoke)
		{
			return;
		}

		
		if(ptr.evt == whenToInvoke && soundOnClick != null)
		{
			soundOnClick.PlayOneShot(soundOnClick.clip);
		}		
		if (scriptWithMethodToInvoke != null) 
		{
			// The tab index is the SendMessage argument, so the owner's OnTabClick receives the
			// position rather than the button.
			scriptWithMethodToInvoke.SendMessage(methodToInvoke, tabPosition);
		}
		if(changeDelegate != null) changeDelegate(this);
		
	}
}
