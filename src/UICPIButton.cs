/*
 * A button that opens the offerwall screen through RalratiaHelper. It is visible only while the
 * offerwall is reported enabled, and this is checked at Init and on every enable. It keeps the
 * usual button state handling.
 */
using UnityEngine;

public class UICPIButton : UIButton
{
  protected override void Init()
  {
    base.Init();
    UpdateVisible();
  }

  protected override void OnEnable()
  {
    base.OnEnable();
    UpdateVisible();
  }

  void UpdateVisible()
  {
    bool enabled = RalratiaHelper.getOfferwallEnabled();
    // A zero scale hides the button while leaving it active, so it can be shown again on the next
    // enable check.
    transform.localScale = enabled ? Vector3.one : Vector3.zero;
  }

  public override void OnInput(POINTER_INFO ptr)
  {
    if(!m_controlIsEnabled)
      return;

    if(inputDelegate != null)
      inputDelegate(ref ptr);

    switch(ptr.evt)
    {
    case POINTER_INFO.INPUT_EVENT.MOVE:
      if(m_ctrlState != CONTROL_STATE.OVER)
      {
        SetControlState(CONTROL_STATE.OVER);
        if (soundOnOver != null)
          soundOnOver.PlayOneShot(soundOnOver.clip);
      }
      break;
    case POINTER_INFO.INPUT_EVENT.PRESS:
    case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
      SetControlState(CONTROL_STATE.ACTIVE);
      break;
    case POINTER_INFO.INPUT_EVENT.RELEASE:
    case POINTER_INFO.INPUT_EVENT.TAP:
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
    if(repeat ? m_ctrlState == CONTROL_STATE.ACTIVE
      : ptr.evt == whenToInvoke)
    {
      if(ptr.evt == whenToInvoke && (soundOnClick != null))
        soundOnClick.PlayOneShot(soundOnClick.clip);

      // The offer screen opens on every invoking event, which with repeat on means every event
      // while pressed.
      RalratiaHelper.showOfferScreen();

      if(changeDelegate != null)
        changeDelegate(this);
    }
  }

}
