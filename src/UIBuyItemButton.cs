/*
 * A button that buys a booster shop item chosen by _BoostType and _ItemID. On the first Update
 * after Start, it looks the item up in ShopData, caches it and writes its price and description
 * into the child texts. Each invoking input then passes the cached item to GameManager.BuyItem.
 */
using UnityEngine;

public class UIBuyItemButton : UIButton
{
  public eBoosterType _BoostType;
  public int _ItemID;
  public GameObject _NameTextRoot;
  public GameObject _PriceTextRoot;
  
  void UpdateText(GameObject parent, string str)
  {
    if(null == parent)
      return;

    SpriteText[] texts = parent.GetComponentsInChildren<SpriteText>();
    foreach(SpriteText t in texts)
    {
      t.Text = str;
    }
  }

  void Update()
  {
    if(!m_started)
      return;
    // The lookup runs only once. _updated is set even when ShopData is absent or the item is not
    // found, so the item stays null and later clicks buy nothing.
    if(!_updated)
    {
      if(null != ShopData.instance)
      {
        item = ShopData.instance.GetItemInfo(_BoostType, _ItemID);

        if(item != null)
        {
          UpdateText(_PriceTextRoot, item.priceText); 
          UpdateText(_NameTextRoot, item.descText);
        }
      }

      _updated = true;
    }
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

      // A null item skips the purchase, but the change delegate still fires.
      if(item != null)
        GameManager.instance.BuyItem(_BoostType, item);

      if(changeDelegate != null)
        changeDelegate(this);
    }
  }

  protected ShopItemInfo item;
  protected bool _updated;
}
