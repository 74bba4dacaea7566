/*
 * Fills one capsule-shop row from a GachaShopItem: level label, display name, sale badge, and the
 * icon of the prize with the highest ExchangeToGold value.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaShopListItem : UIListItem
{
	private string levelFmt = "[#FF5A00]LV.{0}";
    public SpriteTextHelper _gachaName;
    public SpriteTextHelper _level;
    public Transform _iconGizmo;

    private GameObject _discountObj;
	Vector3 discountGizmo = new Vector3(-58.8f, 7f, -20f);
	
	public void setItemData(UIPanelGachaShop.GachaShopItem shop)
    {
		_level.setText(string.Format(levelFmt, shop._limitLevel));
		_gachaName.setText(shop.DispName);
		ShopItemInfo representItem = GetRepresentItem(shop._prizeItems);
		RefreshDiscount(shop._shopId);
		if (null != representItem)
			CommonAction.CreateGameObjectAndAttach(representItem.GetIconImagePrefab(), _iconGizmo.gameObject);
	}

	public void RefreshDiscount(string gachaID)
	{
		// An id with a '/' counts as on sale: "a/b" splits into two parts and keeps the badge,
		// while "a" gives one part and removes it.
		string[] identifier = gachaID.Split('/');
		if (identifier.Length < 2)
		{
			CommonAction.SafeDestroy(_discountObj);
			return;
		}

		// The badge is created once and reused on later refreshes, so refreshing a row again
		// doesn't stack badges.
		if (null == _discountObj)
		{
			_discountObj = CommonAction.CreateGameObjectAndAttach(Constants.instance.shopItemIcon.discount, gameObject);
			_discountObj.transform.localPosition = discountGizmo;
		}

		string discountText = StringTable.instance.GetItem(StringTable.StringId.UIText_Sale);
		SpriteText[] spriteTexts = _discountObj.GetComponentsInChildren<SpriteText>();
		foreach (SpriteText spText in spriteTexts)
		{
			spText.Text = discountText;
			spText.transform.localScale = new Vector3(1f, 1f, 1f);
		}	
	}

	ShopItemInfo GetRepresentItem(UIPanelGachaShop.ItemIndicator[] items)
	{
		List<ShopItemInfo> infoList = new List<ShopItemInfo>();
		foreach (UIPanelGachaShop.ItemIndicator item in items)
		{
			ShopItemInfo info = UIPanelGachaShop.IndicatorToInfo(item);
			infoList.Add(info);
		}

		// An empty prize list gives null, and setItemData then attaches no icon.
		if (infoList.Count <= 0) return null;

		// 비싼거 순서대로.
		infoList.Sort(delegate(ShopItemInfo obj1, ShopItemInfo obj2) {
			// Comparing obj2 to obj1 sorts descending: for values 300 and 500, the 500 item lands
			// at index 0.
			return obj2.ExchangeToGold().CompareTo(obj1.ExchangeToGold());
		});
		return infoList[0];
	}
}
