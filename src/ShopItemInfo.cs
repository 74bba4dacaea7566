/*
 * Describes one shop item and combines its static data with saved progress from SaveData. Upgrade
 * state lives in SaveData; SetItemUpgrade writes it and rebuilds a merged effect list that
 * MergedEffect, ApplyItemEffect and UpdateTrainingPrice read, falling back to the base effects
 * until a merge has run. Display strings are built through StringTable and GameEventHandler, and
 * displayName caches its text on first read. OnBuyItem records a purchase, equips the item and
 * recomputes the player's stats from every worn item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[Serializable]
public class ShopItemInfo
{
	public static int EquipPosCount = 9;

	public enum ItemType
	{
		SKIN = 0,
		FACE,
		HAIR,
		SHIRT,
		PANTS,
		GLOVES,
		SHOES,
		ACC,
		HEAD,
		TRAINING,
		SET,
		TOTAL_COUNT
	}

	public String _name;
	public String _displayName;
	public StringTable.StringId _displayNameID;
	public String _desc;
	public StringTable.StringId _descID;	
	public ItemType _itemType;
	public int _priority;
	public bool _hide;
	public bool _SetOnly;
	public bool _cash;
	public int _coin;
	public int _level; // unlock level

	public bool _purchasable; // 해당 아이템 구매가 가능하면
	public String _cointext; // dummy 같은 경우 goldprice 대신에 이 스트링을 출력해준다
	public StringTable.StringId _priceID;

	public ItemEffect[] _effects;
	public PartsInfo _parts;
	public String _iconFileName;
	public ItemEffect[] _upgradeEffect;
	public int _maxUpgradeCount = 10;
	protected ItemEffect[] _mergedEffect;
	protected String _displayNameText;
	protected ItemSaleEvent _saleEvent;
	protected int _itemID; 

	
	public int itemID { get { return _itemID; } set { _itemID = value; } }
	public ItemSaleEvent saleEvent { get { return _saleEvent; } set { _saleEvent = value; } }
	public virtual ItemType itemType { get { return _itemType; } }
	public ItemEffect[] effects { get { return _effects; } }
	public int priority { get { return _priority; } }
	public bool hide { get { return _hide; } }
	public bool isShowOnShop { get { return !_hide || purchased || saleEvent != null; } } // 히든 아이템이 아니거나, 구매 완료 했거나, 세일 이벤트가 있으면
	public bool cash { get { return _cash; } }
	public int coin { get { return _coin; } }
	public virtual float discountRate { get { return 0; } }
	public bool purchasable { get { return _purchasable; } }	
	public bool setOnly { get { return _SetOnly; } }
	public int level { get { return _level; } }	
	public String referenceName { get { return _name; } }
	/// <summary>
	/// Read from SaveData on each access, so it always reflects the stored count rather than any
	/// field on this object.
	/// </summary>
	public virtual int UpgradeCount { get { return SaveData.GetItemUpgrade(itemID); } }
	public virtual bool isUpgradable
	{
		get 
		{ 			
			// With the default maximum of 10, a stored count of 9 still allows one more upgrade,
			// while 10 does not.
			if( _maxUpgradeCount > UpgradeCount )
				return true;

			return false;
		}
	}
	public virtual int maxUpgradeCount { get { return _maxUpgradeCount; } }
	/// <summary>
	/// Stays equal to the base effects until SetItemUpgrade has run MergeEffect at least once on
	/// this instance.
	/// </summary>
	public ItemEffect[] MergedEffect { get { if( _mergedEffect == null ) return _effects; return _mergedEffect; } }
	public ItemEffect[] UpgradeEffect { get { return _upgradeEffect; } }
	
	
	public String displayName
	{ 
		get
		{
			// The text is built once and cached, so the sale suffix added below stays in the cache
			// even if saleEvent changes later.
			if( String.IsNullOrEmpty(_displayNameText) )
			{
				if( _displayNameID != 0 )
					_displayNameText = StringTable.instance.GetItem(_displayNameID);
				else
					_displayNameText = _name;

				if( saleEvent != null )
					_displayNameText += saleEvent.descMsg;
			}
			return _displayNameText; 			
		}
	}
	
	public String priceText 
	{
		get
		{
			String text = string.Empty;

			// Checked in order: set-only wins over a computed price, which wins over a fixed price
			// string; if none applies, the result is empty.
			if( setOnly == true)
				text = StringTable.instance.GetItem( StringTable.StringId.Shop_SetOnly );
			else if( purchasable == true )
				text = GameEventHandler.GetItemCoinString(this);
			else if( _priceID != 0 )
				text = StringTable.instance.GetItem(_priceID);

			return text; 
		}
	}
	public String descText { get { return StringTable.instance.GetItem(_descID); } }
	public String desc
	{ 
		get
		{ 
			string text = string.Empty;
			
			if( _descID != 0 )
				text = StringTable.instance.GetItem(_descID);
			
			text += GetItemRequireString();
			text += GetItemMergedEffectString();
			
			return text; 
		}
	}
	
	public String discountText { get { return GameEventHandler.GetItemDiscountString(discountRate); } }
	public virtual bool locked { get { return level > SaveData.GetLevel() && !purchased; } }
	public virtual bool wearing { get { return SaveData.IsWearedItem(itemID); } }	
	public virtual bool purchased { get{ return SaveData.IsItemPurchased(itemID); } }	
	
	/// <summary>
	/// When StringTable.Parse reports success for a text field, that text is cleared so the
	/// matching ID is used instead.
	/// </summary>
	public void UpdateStringID()
	{
		if( StringTable.Parse(ref _displayNameID, _displayName) == true )
			_displayName = string.Empty;
		if( StringTable.Parse(ref _descID, _desc) == true )
			_desc = string.Empty;
		if( StringTable.Parse(ref _priceID, _cointext) == true )
			_cointext = string.Empty;
	}

	public String GetItemUpgradeString() 
	{
		String str = string.Empty;

		if( UpgradeCount > 0 )
			str = String.Format(StringTable.instance.GetItem( StringTable.StringId.UIText_ItemUpgrade_Info), UpgradeCount);

		return str;
	}

	public String GetItemUpgradeBeforeString(int currentUpgradeCount)
	{
		return GameEventHandler.GetItemUpgradeBeforeString(currentUpgradeCount, this);
	}

	public String GetItemRequireString()
	{
		return GameEventHandler.GetItemRequireString(this);
	}
	
	public virtual String GetItemMergedEffectString()
	{
		return GameEventHandler.GetItemMergedEffectString(this);
	}
	
	public virtual String GetItemEffectString()
	{	
		return GameEventHandler.GetItemEffectString(this);
	}
	
	public String GetCoinString()
	{
		return GameEventHandler.GetItemCoinString(this);
	}
	
	public GameObject GetIconPrefab()
	{
		GameObject prefab = null;
		if( _iconFileName != null && 0 < _iconFileName.Length )
		{
			prefab = Resources.Load(_iconFileName, typeof(GameObject)) as GameObject;
		}
		
		return prefab;
	}
	
	public GameObject GetIconImagePrefab()
	{
		// A missing icon prefab or a missing "IconImage" child both end in the catch and give
		// null.
		try {
			return GetIconPrefab().transform.FindChild( "IconImage" ).gameObject;
		} catch (Exception) {			
			return null;
		}
	}
	
	/// <summary>
	/// Cash prices are scaled by 50, so a cash price of 4 becomes 200 gold; coin prices pass
	/// through unchanged.
	/// </summary>
	public int ExchangeToGold()
	{
		if( cash == true )
			return coin * 50;
		else
			return coin;
	}

	public virtual void UpgradeItem()
	{
		SetItemUpgrade(UpgradeCount + 1);
	}

	/// <summary>
	/// Accepts counts from 1 up to _maxUpgradeCount; 0, negatives or values above the maximum
	/// return false and change nothing. Every upgrade effect gets the count as both min and max, so
	/// at count 3 each upgrade effect is exactly 3.
	/// </summary>
	public virtual bool SetItemUpgrade(int upgradeCount)
	{
		if( _maxUpgradeCount >= upgradeCount && upgradeCount > 0 ) // 업그레이드 최고 치를 넘지 않았고, 최소 1 업그레이드가 되어 있는 상태
		{
			foreach( ItemEffect itemEffect in _upgradeEffect )
			{
				itemEffect._max = itemEffect._min = upgradeCount;
			}
			
			// The merge runs before the save so MergedEffect already holds the new totals when the
			// count is stored.
			MergeEffect();
			SaveData.SetItemUpgrade(itemID, upgradeCount);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Treats effects of the same type as equal for Union, and Equals adds y's _min and _max into
	/// x. As a result, effects that share a type collapse into one entry holding the summed range.
	/// </summary>
	private class EffectMergeComparer : IEqualityComparer<ItemEffect>
	{
		public bool Equals(ItemEffect x, ItemEffect y)
		{
			bool ret = x.type.Equals(y.type);

			if( ret )
			{
				x._max += y._max;
				x._min += y._min;
			}

			return ret;
		}

		public int GetHashCode(ItemEffect obj)
		{
			return obj.type.GetHashCode();
		}
	}

	/// <summary>
	/// Clones the base effects first so the summing done by the comparer does not alter the entries
	/// in _effects. For example, a base effect ranging 5 to 8 plus an upgrade effect of the same
	/// type at count 3 gives one merged entry ranging 8 to 11.
	/// </summary>
	private void MergeEffect()
	{
		_mergedEffect = new ItemEffect[_effects.Length];
		
		for(int i = 0; i < _effects.Length; i++)
		{
			_mergedEffect[i] = _effects[i].Clone();
		}
		
		List<ItemEffect> eff_list = _mergedEffect.Union(_upgradeEffect, new EffectMergeComparer()).ToList<ItemEffect>();
		_mergedEffect = new ItemEffect[eff_list.Count];
		
		Array.Copy(eff_list.ToArray(), _mergedEffect, eff_list.Count );
	}
	
	public void ApplyItemEffect(StatUpgradeInfo upgrades )
	{
		foreach( ItemEffect effect in MergedEffect )
		{
			effect.Apply(upgrades);
		}
	}

	public void ApplyItemEffect(StatUpgradeInfo upgrades, int limit, int total )
	{
		foreach( ItemEffect effect in MergedEffect )
		{
			effect.Apply(upgrades, limit, total);
		}
	}
	
	public void UpdateTrainingPrice()
	{
		if( itemType != ItemType.TRAINING )
			return;
		
		_coin = 0;
		_priceID = StringTable.StringId.Training_Price_LimitOver;
	}
	
	/// <summary>
	/// Adds a price for each merged effect whose stat total is still below the status cap. If every
	/// stat is capped, the price is 0 and the limit-over text is shown instead of a number.
	/// </summary>
	public void UpdateTrainingPrice(StatUpgradeInfo train, StatUpgradeInfo total)
	{
		if( itemType != ItemType.TRAINING )
			return;
		
		if( _effects == null || _effects.Length == 0 )
			return;
		
		int coin = 0;
		
		foreach( ItemEffect effect in MergedEffect )
		{
			StatUpgradeInfo.Type type = effect.type;
			int maxValue = total.GetValue(type);
			int currentValue = train.GetValue(type);
			
			if( maxValue < Constants.instance._statusPointMax )
				coin += GameEventHandler.CalcTrainingPrice(type, currentValue, cash);
		}
		
		_coin = coin;
		
		if( _coin == 0 )
			_priceID = StringTable.StringId.Training_Price_LimitOver;
	}
	
	
	public override String ToString() 
	{
		String ret = "Item : " + _name + "(" + _itemID.ToString() + ")\n";
		
		if( _parts != null)
			ret += _parts.ToString();
		
		return ret;
	}

	public virtual void OnBuyItem()
	{
		// The count is read before it is incremented, so only a buy made while the count is still
		// 0 is flagged as the first purchase.
		bool isFirstPurchaseItemEvent = (SaveData.GetEventCount("BuyItem") == 0 ? true : false); 
		SaveData.AddEventCount("BuyItem", 1);
		
		CologHelper.OnBuyItem(referenceName);
		
		// Training items are logged and counted but not marked as purchased or worn, and stats are
		// not recomputed for them.
		if( _itemType == ItemType.TRAINING )
			return;
		
		FlurryHelper.OnBuyItem(referenceName,isFirstPurchaseItemEvent);
		
		SaveData.SetItemPurchased(itemID, true);
		// The item type's numeric value is used as the equip slot, so buying replaces whatever was
		// worn in that slot.
		SaveData.SetWearedItemID((int)itemType, itemID);
		
		// Stats are rebuilt from the saved upgrades plus the effects of all worn items, then
		// pushed to the player.
		StatUpgradeInfo stat = SaveData.GetUpgrade();
		
		int[] itemIDList = SaveData.GetWearingItems();
		ShopData.ApplyItemEffect(stat, itemIDList);

		GameManager.instance.player.SetStats(stat);
	}

	public ItemEffect FindUpgradeByType(StatUpgradeInfo.Type type)
	{
		return _upgradeEffect.ToList().Find(delegate(ItemEffect effect) { return effect.type.Equals(type); });
	}

	public ItemEffect FindEffectByType(StatUpgradeInfo.Type type)
	{
		return _effects.ToList().Find(delegate(ItemEffect effect) { return effect.type.Equals(type); });
	}

	/// <summary>
	/// Joins the entries with ", " after the colour prefix and ends with a newline; for example
	/// ["A","B"] becomes "A, B\n". A null list gives an empty string with no newline.
	/// </summary>
	public static string ItemEffectFromList(List<string> _itemEffect, string colorCode = "")
	{
		if(_itemEffect == null)
			return string.Empty;

		string sRetVal = colorCode;
		foreach( string _effect in _itemEffect)
		{
			sRetVal += _effect;
			if(!_itemEffect.Last().Equals(_effect))
				sRetVal += ", ";
		}
		return sRetVal + "\n" ;
	}
}
