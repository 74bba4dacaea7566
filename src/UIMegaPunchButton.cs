/*
 * The mega punch button. Pressing it clears tracked touches, and Show toggles it and plays the
 * current mega punch animation on its icons.
 */
using UnityEngine;

[AddComponentMenu("Custom GUI/Mega Punch Button")]
public class UIMegaPunchButton : UIButton
{
	#region Overrides

  public override void OnInput(POINTER_INFO ptr)
  {
    if(!m_controlIsEnabled)
      return;

    base.OnInput(ptr);

    switch(ptr.evt)
    {
    case POINTER_INFO.INPUT_EVENT.PRESS:
      // Touches are reset on press, after the base handling has run.
      InputManager.instance.ResetTouches();
      break;
    case POINTER_INFO.INPUT_EVENT.RELEASE:
    case POINTER_INFO.INPUT_EVENT.TAP:
      break;
    }
  }

	#endregion // Overrides

	#region Public Methods
	/// <summary>
	/// The object and control are switched together. When shown with mega punch data available,
	/// every icon is unhidden and plays the animation named after that data.
	/// </summary>
	public void Show(bool show)
	{
	  gameObject.SetActiveRecursively(show);
	  base.controlIsEnabled = show;
	
    if(!show)
	    return;
    
	  MegaPunchData megaPunchData = GameManager.instance.player.megaPunchData;
		
	  if(megaPunchData == null)
	    return;
	
	  foreach(PackedSprite sprite in m_spriteIcon)
	  {
	    sprite.Hide(false);
		  sprite.PlayAnim(megaPunchData.name);
		}
  }
	#endregion // Public Methods

  public PackedSprite[]   m_spriteIcon;

	#region Internal: Variables

  protected bool m_bShow = true;

	#endregion // Internal: Variables
}
