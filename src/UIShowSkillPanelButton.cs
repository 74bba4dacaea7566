/*
 * Button that opens the shop's skill sub-panel. OnInput applies the usual hover, press and release
 * state changes. On the configured trigger event, or on every input while held when repeat is set,
 * it plays the click sound, brings in the runtime panel "Panel_Main_Shop_Skill_Sub" if that panel
 * is a UIShopSkillPanel, and calls changeDelegate.
 */
using UnityEngine;

public class UIShowSkillPanelButton : UIButton
{
    public eSkillType _type;

    public override void OnInput(POINTER_INFO ptr)
    {
        if( base.m_controlIsEnabled == false )
            return;
        
        if( inputDelegate != null )
            inputDelegate(ref ptr);

        switch( ptr.evt )
        {
            case POINTER_INFO.INPUT_EVENT.MOVE:
                if( m_ctrlState != CONTROL_STATE.OVER )
                {
                    SetControlState( CONTROL_STATE.OVER );

                    if( soundOnOver != null )
                        soundOnOver.PlayOneShot(soundOnOver.clip);
                }
                break;
            
            case POINTER_INFO.INPUT_EVENT.PRESS:
            case POINTER_INFO.INPUT_EVENT.DRAG:
                SetControlState( CONTROL_STATE.ACTIVE );
                break;
            
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                // On a touchpad there is no hover after release, so the button returns to NORMAL
                // rather than OVER.
                if( UIManager.instance.pointerType != UIManager.POINTER_TYPE.TOUCHPAD )
                    SetControlState( CONTROL_STATE.OVER );
                else
                    SetControlState( CONTROL_STATE.NORMAL );
                break;

            case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
                SetControlState( CONTROL_STATE.NORMAL );                
                break;
            
            default:
                break;   
        }
            
        base.OnInput(ptr);

        // With repeat set, the panel is brought in on every input while ACTIVE; otherwise only on
        // the whenToInvoke event, which is also the only event that plays the click sound.
        if( (repeat && m_ctrlState == CONTROL_STATE.ACTIVE) || (!repeat && ptr.evt == whenToInvoke) )
        {
            if( ptr.evt == whenToInvoke && soundOnClick != null)
                soundOnClick.PlayOneShot(soundOnClick.clip);

            UIShopSkillPanel shopSkill = GUIEventHandler.instance.GetRuntimePanel("Panel_Main_Shop_Skill_Sub") as UIShopSkillPanel;                    
            if( null != shopSkill )
                UIPanelManager.instance.BringIn( shopSkill );
            
            if( changeDelegate != null )
                changeDelegate(this);
        }
    }
}
