/*
 * Scrollable list of gacha shops: MakeGachaList adds one row per shop, disabling clears the rows,
 * and selecting a row opens that shop by its index.
 */
using UnityEngine;

/// <summary>
/// ガチャ選択メニュー
/// </summary>
public class UIPanelGachaSelect : UIPanel {
	public UIScrollList _listView;
	public GameObject _shoplistItem;
	
	public void MakeGachaList(UIPanelGachaShop.GachaShopItem shop){
		GachaShopListItem item = _listView.CreateItem(this._shoplistItem) as GachaShopListItem;
		item.setItemData(shop);
	}
	
	void OnDisable(){
		_listView.ClearList(true);
	}
	
	void OnItemSelect(){
		UIPanelGachaShop.Instance.ShowGachaShop(_listView.SelectedItem.Index);
	}
}
