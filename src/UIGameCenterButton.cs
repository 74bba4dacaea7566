/*
 * A button for a leaderboard-type action, with a free-form parameter. It finds its icon sprite and
 * builds two text colour groups from its child SpriteTexts. Any authentication change marks it
 * dirty.
 */
using UnityEngine;

public class UIGameCenterButton : UIButton
{
  public enum eGameCenterAction
  {
    INVALID,
    SHOW_LEADERBOARD
  }

  public eGameCenterAction action;
  public string param;

  protected PackedSprite _icon;

  protected UISpriteTextStateToggleBtn.SpriteTextColorParam[] _stateColors;
  
  protected bool dirty;
  
  private void InitIcons()
  {
    _icon = GetComponentInChildren<PackedSprite>();
    if(null == _icon)
      Debug.Log("Can't find the packed sprite");
  }

  private void InitStateSpriteTextColors()
  {
    // state color param
    SpriteText[] spriteTxts = GetComponentsInChildren<SpriteText>();

    // Entry 0 collects children named "TestTextSprite" and entry 1 collects those named
    // "TestTextSpriteSh". Each entry holds two colours, and the names must match exactly.
    _stateColors = new UISpriteTextStateToggleBtn.SpriteTextColorParam[2];
    _stateColors [0] = new UISpriteTextStateToggleBtn.SpriteTextColorParam ();
    _stateColors [0].Colors = new Color[] 
    { 
      new Color (0.82745f, 0.5725f, 0f),
      new Color (0.25f, 0.25f, 0.25f),
    };
    foreach (SpriteText spriteTxt in spriteTxts)
    {
      if("TestTextSprite" == spriteTxt.name)
        _stateColors[0].AddSprite (spriteTxt);
    }

    _stateColors [1] = new UISpriteTextStateToggleBtn.SpriteTextColorParam ();
    _stateColors [1].Colors = new Color[] 
    { 
      new Color (0.4313f, 0.1529f, 0f),
      new Color (0.125f, 0.125f, 0.125f),
    };
    foreach (SpriteText spriteTxt in spriteTxts)
    {
      if ("TestTextSpriteSh" == spriteTxt.name)
        _stateColors[1].AddSprite (spriteTxt);
    }
  }

  /// <summary>
  /// Both login and logout only set the dirty flag.
  /// </summary>
  private void playerAuthenticated()
  {
    dirty = true;
  }
  
  private void playerLoggedOut()
  {
    dirty = true;
  }

}
