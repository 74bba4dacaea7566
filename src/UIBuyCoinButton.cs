/*
 * A button that sells an in-app coin item found by name in PurchaseManager. Whenever it is
 * initialised or enabled it marks itself dirty, and the next Update refreshes the price,
 * description and discount labels once. Update destroys the button if no item with that name
 * exists. Clicks in some stores first open a yes/no confirmation built from the price and name
 * cached by Update. Other stores buy at once. Buying shows a waiting message and hands the item
 * name to PurchaseManager.
 */
using UnityEngine;

public class UIBuyCoinButton : UIButton
{
  public string _ItemName;
  public GameObject _NameTextRoot;
  public GameObject _PriceTextRoot;
  public GameObject _DiscountTextRoot;

  public string itemName{get{return _ItemName;}}
  
  protected override void Init()
  {
    base.Init();
    dirty = true;
  }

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
    // The refresh waits for Start and then runs once per dirty mark, not every frame.
    if(!m_started)
      return;
    if(!dirty)
      return;

    dirty = false;

    PurchaseItemData item = PurchaseManager.instance.FindByName(itemName);
    if(null == item)
    {
      // A button whose item is not on sale in the current store removes itself.
      CommonAction.SafeDestroy(gameObject);
      return;
    }

    // The dollar format is the default. The three listed stores use the won format with the price
    // floored and grouped, for example 1200.7 becomes "1,200". The others use two decimals, for
    // example 0.99 becomes "0.99".
    StringTable.StringId priceTextID = StringTable.StringId.IAP_Price_Dollar;
    switch(PurchaseManager.instance.storeType)
    {
    case eStoreType.TStore:
    case eStoreType.OllehMarket:
    case eStoreType.OZStore:
      priceTextID = StringTable.StringId.IAP_Price_Won;
      priceText = string.Format(StringTable.instance.GetItem(priceTextID), Mathf.FloorToInt(item.price).ToString("#,#"));
      break;
    default:
      priceText = string.Format(StringTable.instance.GetItem(priceTextID), item.price.ToString("F2"));
      break;
    }

    displayName = item.displayName;

    UpdateText(_PriceTextRoot, priceText); 
    UpdateText(_NameTextRoot, item.desc);

    // The discount label is filled only when the rate is above zero, and its whole root is shown
    // or hidden to match.
    bool discounted = 0.0f < item.discountRate;

    if(discounted)
      UpdateText(_DiscountTextRoot, item.discountText+"Free");

    if(null != _DiscountTextRoot)
      _DiscountTextRoot.SetActiveRecursively(discounted);
  }

  protected override void OnEnable()
  {
    base.OnEnable();
    dirty = true;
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
    // With repeat on, the change delegate fires on every event while pressed. The purchase itself
    // starts only on the exact whenToInvoke event.
    if(repeat ? m_ctrlState == CONTROL_STATE.ACTIVE
      : ptr.evt == whenToInvoke)
    {
      if(ptr.evt == whenToInvoke)
      {
        OnClick();

        if (soundOnClick != null)
          soundOnClick.PlayOneShot(soundOnClick.clip);
      }

      if(changeDelegate != null)
        changeDelegate(this);
    }
  }

  void OnClick()
  {
    switch(PurchaseManager.instance.storeType)
    {
    case eStoreType.TStore:
    case eStoreType.OllehMarket:
    case eStoreType.OZStore:
      PopupNotify();
      break;
    default:
      Buy();
      break;
    }
  }

  void PopupNotify()
  {
    // The popup that was open is kept so that choosing No can bring it back through RestorePopup.
    // Choosing Yes calls Buy.
    prevPopup = GUIEventHandler.instance.currentPopup;
    string description = string.Format(StringTable.instance.GetItem(
      StringTable.StringId.IAP_Popup_Notify), displayName, priceText);
    UIMessageBox.instance.Begin(Buy, RestorePopup, string.Empty, description, UIMessageBox.MessageType.YESNO);
  }

  void RestorePopup()
  {
    GUIEventHandler.instance.BeginPopup(prevPopup);
  }

  void Buy()
  {
    // With no item name the click does nothing, and no waiting message appears.
    if(string.IsNullOrEmpty(itemName))
      return;
    string message = StringTable.instance.GetItem(StringTable.StringId.Shop_InAppPurchase_Waiting);
    UIMessageBox.instance.Begin(null, null, string.Empty, message, UIMessageBox.MessageType.NONE);
    PurchaseManager.instance.Purchase(itemName);
  }

  protected bool dirty;
  protected UIPanelBase prevPopup;
  protected string priceText;
  protected string displayName;  
}
