/*
 * Fills the text of a gacha item panel: prices and counts on the single and multi buy buttons, a
 * description line, and sale ribbons attached to the buy buttons. The description SpriteText is
 * found on enable by child name, so Reset and RefreshDesc do nothing before that or when no child
 * matches. The shop body panel calls Reset, RefreshCost, RefreshCount and RefreshDiscount when a
 * shop is shown, and RefreshDesc when an item is picked.
 */
using UnityEngine;

/// <summary>
/// 購入ボタンとか、アイテム名とか、入手できる枚数とかを表示する部品。
/// Prefabにして中央、左右の値を表示できるようにする。
/// </summary>
public class UIGachaItemDesc : MonoBehaviour {
		
	SpriteText _itemDesc;
	public SpriteText[] _sprOnetimeCost; 
	public SpriteText[] _sprMultipleCost; 
	public SpriteText[] _sprOneTimeCount; 
	public SpriteText[] _sprMultipleCount; 
	public GameObject _buyOneButton;
	public GameObject _buyMultiButton;
	
	GameObject _discountOne;
	GameObject _discountMulti;
	Vector3 discountSize = new Vector3(0.7f,0.7f,1f);
	Vector3 discountPos = new Vector3(-27.37f,1.5f,-20f);
		
	void OnEnable () {
		
		Transform tran = this.transform;

		// Scans direct children only; if several names contain "Desc", the last one wins.
		for (int i = 0; i < tran.GetChildCount(); i++) {
			Transform child = tran.GetChild(i);
			if (child.name.Contains("Desc")){
				_itemDesc = child.GetComponent<SpriteText>();
			}
		}
		Reset();
	}

	public void Reset(){
		if( _itemDesc != null){
			_itemDesc.Text = string.Empty;
		}
	}

	/// <summary>
	/// Writes the same cost to every non-null label; a null array is ignored and an empty one
	/// changes nothing.
	/// </summary>
	public void RefreshCost(int cost, params SpriteText[] _texts){

		if(_texts == null){
			return;
		}
		
		foreach (var item in _texts) {
			if (item != null) {
				item.Text = cost.ToString();
			}
		} 
	} 	
	
	public void RefreshCount(int count, params SpriteText[] _texts){

		if(_texts == null){
			return;
		}
		
		foreach (var item in _texts) {
			if (item != null) {
				// The count goes into a localized format string, so the template decides the
				// wording around the number.
				item.Text = string.Format(StringTable.instance.GetItem(StringTable.StringId.Menu_Ui_GachaCount), count);
			}
		}
	}
	
	public void RefreshDiscount(string gachaID)
	{
		// The number of slash-separated parts picks the ribbons: 3 parts puts one on both buttons,
		// 2 parts reads the second part as a number, 1 part removes both. For example "x/1" gives
		// a ribbon on the single-buy button only and removes the multi one, while "x/5" or any
		// value other than 1 does the reverse.
		string[] gachaIDs = gachaID.Split('/');
		switch (gachaIDs.Length) {
		case 3:
			//割引ゼロ
			_discountOne   = CreateDiscountRibbon(_discountOne, _buyOneButton);
			_discountMulti = CreateDiscountRibbon(_discountMulti, _buyMultiButton);
			break;
		case 2:
			try {
				int buyState = int.Parse(gachaIDs[1]);
				// 1 = 単発割引中、2. = だま買い割引中
				if (buyState == 1){
					//単発割引
					if(null != _discountMulti){
						CommonAction.SafeDestroy(_discountMulti);
					}
					_discountOne = CreateDiscountRibbon(_discountOne, _buyOneButton);
				}else{
					//しかし、ここではゼロ割引なし;;
					if(null != _discountOne){
						CommonAction.SafeDestroy(_discountOne);
					}
					_discountMulti = CreateDiscountRibbon(_discountMulti, _buyMultiButton);
				}
			} catch (System.Exception) {
			}
			break;
		case 1:
			// 通常。けすけす
			CommonAction.SafeDestroy(_discountOne);
			CommonAction.SafeDestroy(_discountMulti);
			break;
		}
	}
	
	GameObject CreateDiscountRibbon(GameObject ribbonInstance, GameObject buyButton){
		// An existing ribbon is reused, so repeated calls do not stack copies; a new one is
		// parented to the buy button at a fixed offset and scale.
		if(null == ribbonInstance){
			ribbonInstance = CommonAction.CreateGameObject1(
				Constants.instance.shopItemIcon.discount, 
				buyButton.transform,
				discountPos, 
				discountSize);
		}
		SpriteText[] sprs = ribbonInstance.GetComponentsInChildren<SpriteText>();
		foreach (var item in sprs) {
			item.Text = StringTable.instance.GetItem(StringTable.StringId.UIText_Sale);
		}
		return ribbonInstance;
	}
	/// <summary>
	/// 購入ボタンの値段を表示する
	/// </summary>
	public void RefreshCost(int onetimeCost, int multipleCost){
		
		RefreshCost(onetimeCost, this._sprOnetimeCost);
		RefreshCost(multipleCost, this._sprMultipleCost);
	}
	
	
	/// <summary>
	/// 購入した際に入手できるアイテムの値を表表示する
	/// </summary>
	public void RefreshCount(int onetimeCount, int multipleCount){
		
		RefreshCount(onetimeCount, this._sprOneTimeCount);
		RefreshCount(multipleCount, this._sprMultipleCount);
		
	}

	/// <summary>
	/// 描画用。
	/// </summary>
	/// <param name="info"></param>
	private string MakeDescString(ShopItemInfo info){
		StringTable.StringId messageID = StringTable.StringId.Null;
		// Unpurchased items return early; for purchased ones the upgradable text wins over the
		// max-upgrade text, and when neither holds the Null string id is looked up.
		if(!info.purchased){
			messageID = StringTable.StringId.Text_Ui_GachaDesc_NOT_Purchase;
			return StringTable.instance.GetItem(messageID);
		}
		
		if(info.isUpgradable){
			messageID = StringTable.StringId.Text_Ui_GachaDesc_Upgrade_Available;
		}else if(info.maxUpgradeCount == info.UpgradeCount){
			messageID = StringTable.StringId.Text_Ui_GachaDesc_Upgrade_Max;
		}
		return StringTable.instance.GetItem(messageID);
	}
	
	/// <summary>
	/// ガチャアイテムの説明文を表示する。
	/// </summary>	
	public void RefreshDesc(UIPanelGachaShop.ItemIndicator.ItemType type, ShopItemInfo info){
		if(null != _itemDesc){
			string itemDesc = string.Empty;
			switch (type) {
			case UIPanelGachaShop.ItemIndicator.ItemType.SET:
				itemDesc = string.Format(StringTable.instance.GetItem(StringTable.StringId.Text_Ui_GachaDesc_SET), info.displayName);
				break;
			case UIPanelGachaShop.ItemIndicator.ItemType.BOOST_GOLD:
				itemDesc = string.Format("{0}{1}",
						StringTable.instance.GetItem(StringTable.StringId.Item_BoostTypeName_COIN),
						StringTable.instance.GetItem(info._descID));
				_itemDesc.Text = itemDesc;
				break;
			case UIPanelGachaShop.ItemIndicator.ItemType.BOOST_XP:
				itemDesc = string.Format("{0}{1}",
						StringTable.instance.GetItem(StringTable.StringId.Item_BoostTypeName_XP),
						StringTable.instance.GetItem(info._descID));
				_itemDesc.Text = itemDesc;
				break;
			case UIPanelGachaShop.ItemIndicator.ItemType.NORMAL:
				itemDesc = MakeDescString(info);
				break;
			}
			// Any case that yields an empty string, including a type not listed above, falls back
			// to the item's display-name string.
			if(itemDesc == string.Empty){
				itemDesc = StringTable.instance.GetItem(info._displayNameID);
			}
			_itemDesc.Text = itemDesc;
		}
	}
}
