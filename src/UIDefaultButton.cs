/*
 * At play time, any button with a method name set calls that method on GUIEventHandler.instance.
 */
using UnityEngine;

public class UIDefaultButton : UIButton
{
  public UIDefaultButton()
  {
  }

  protected override void Start()
  {
    base.Start();
    if(Application.isPlaying && !string.IsNullOrEmpty(methodToInvoke))
      scriptWithMethodToInvoke = GUIEventHandler.instance;
  }
}
