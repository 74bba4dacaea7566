/// <summary>
/// Acts only on TAP, sending the key stored by setButtonData to the UIEventServicePanel on
/// scriptWithMethodToInvoke. It skips the input delegate, the base input handling and the sounds.
/// </summary>
public class UIDailyItemInfoButton : UIButton
{
  public UIDailyItemInfoButton()
  {
  }

  public void setButtonData(int key)
  {
    _key = key;
  }

  public override void OnInput(POINTER_INFO ptr)
  {
    if(!m_controlIsEnabled)
      return;

    switch(ptr.evt)
    {
      case POINTER_INFO.INPUT_EVENT.PRESS:
        break;
      case POINTER_INFO.INPUT_EVENT.TAP:
        if(scriptWithMethodToInvoke)
        {
          UIEventServicePanel p = scriptWithMethodToInvoke.GetComponent<UIEventServicePanel>();
          p.RewardItemInfo(_key);
        }
        break;
      case POINTER_INFO.INPUT_EVENT.RELEASE:
        break;
    }
  }
  protected int _key;
}
