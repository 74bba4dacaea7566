/// <summary>
/// Forwards all input to _TargetButton and drops it when none is set. This button's own state and
/// delegates are never used.
/// </summary>
public class UILinkButton : UIButton
{
  public UIButton _TargetButton;

  public UIButton targetButton{get{return _TargetButton;}}

  public override void OnInput(POINTER_INFO ptr)
  {
    if(null == targetButton)
      return;

    targetButton.OnInput(ptr);
  }
}
