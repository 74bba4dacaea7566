using UnityEngine;

[AddComponentMenu("Custom GUI/Guard Button")]
public class UIGuardButton : UIButton
{
  /// <summary>
  /// Guard is held from press until release or tap, and touch gestures are turned off meanwhile so
  /// the press cannot start other moves.
  /// </summary>
  public override void OnInput(POINTER_INFO ptr)
  {
    base.OnInput(ptr);
    if(!m_controlIsEnabled)
      return;

    switch(ptr.evt)
    {
    case POINTER_INFO.INPUT_EVENT.PRESS:
      _pressed = true;
      GameManager.instance.DoGuard();
      InputManager.instance.usingTouches = false;
      InputManager.instance.ResetTouches();
      break;
    case POINTER_INFO.INPUT_EVENT.RELEASE:
    case POINTER_INFO.INPUT_EVENT.TAP:
      _pressed = false;
      GameManager.instance.DoRelax();
      InputManager.instance.usingTouches = true;
      break;
    }
  }

  protected override void OnEnable()
  {
    // On multi-touch devices this button deactivates itself.
    if(Input.multiTouchEnabled)
    {
      gameObject.SetActiveRecursively(false);
    }
    else
    {
      base.OnEnable();
    }
  }

  protected override void OnDisable()
  {
    // Clears the held state so the guard is not still being repeated when the button is enabled
    // again, and gives the guard back to the touches, which lower it once no finger is down.
    if(_pressed)
      InputManager.instance.usingTouches = true;
    _pressed = false;
  }

	private void Update ()
  {
    // Guard is called again every frame while the button is held.
    if(_pressed)
    {
      GameManager.instance.DoGuard();
    }
	}

  protected bool _pressed;
}
