/*
 * Button that updates its visual state from pointer events. When its invoke condition is met, it
 * opens the item shop sub-panel on its item type with an effect object and then notifies
 * changeDelegate.
 */
using UnityEngine;

public class UIShowShopPanelButton : UIButton
{
	public ShopItemInfo.ItemType _ItemType;
	public GameObject _Effect;
	
	public override void OnInput(POINTER_INFO ptr)
	{
		if (!m_controlIsEnabled) return;
		
		if (inputDelegate != null)
        {
	        // The delegate gets ptr by reference, so it can change the event that the rest of this
	        // method sees.
	        inputDelegate(ref ptr);
        }
		
		switch (ptr.evt) 
		{
		case POINTER_INFO.INPUT_EVENT.MOVE:
			if(m_ctrlState != CONTROL_STATE.OVER)
			{
				SetControlState(CONTROL_STATE.OVER);
				if (soundOnOver != null)
				{
					soundOnOver.PlayOneShot(soundOnOver.clip);
				}
			}
 			break;
		case POINTER_INFO.INPUT_EVENT.PRESS:
		case POINTER_INFO.INPUT_EVENT.DRAG:
 			SetControlState(CONTROL_STATE.ACTIVE);
 			break;
 		case POINTER_INFO.INPUT_EVENT.RELEASE:
 		case POINTER_INFO.INPUT_EVENT.RELEASE_OUTSIDE:
 			// On non-touchpad pointers a release leaves the button in the OVER state instead of NORMAL.
 			if(UIManager.instance.pointerType != UIManager.POINTER_TYPE.TOUCHPAD)
				SetControlState(CONTROL_STATE.OVER);
			else
 				SetControlState(CONTROL_STATE.NORMAL);
			break;
		case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
			SetControlState(CONTROL_STATE.NORMAL);
			break;
 		}
		
		base.OnInput(ptr);
		
		// In repeat mode the shop opens on every input while the button is active; otherwise it
		// opens only on the whenToInvoke event.
		if (repeat)
        {
	        if (m_ctrlState != CONTROL_STATE.ACTIVE)
				return;
		}
		else 
		{
			if (ptr.evt != whenToInvoke)
				return;
		}
		
		// The click sound plays only on the whenToInvoke event, not on repeated active input.
		if (ptr.evt == whenToInvoke && soundOnClick != null)
			soundOnClick.PlayOneShot(soundOnClick.clip);
		
		// The panel is looked up by name each time; a missing panel or one of another type gives
		// null, and nothing opens.
		UIShopItemPanel panel = GUIEventHandler.instance.GetRuntimePanel("Panel_Main_Item_Sub")
									as UIShopItemPanel;
		
		if (null != panel)
		{
			panel.Show(_ItemType, _Effect);
		}
			
		if(changeDelegate != null)
		{
			changeDelegate(this);
		}	        
	}
}
