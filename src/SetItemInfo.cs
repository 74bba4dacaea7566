/*
 * Treats a bundle of other shop items as one item. Init resolves the IDs in _SetItems through
 * ShopData into _SetItemInfo, and most overrides read that array, so Init must run first. Wearing
 * and purchased need every member to qualify, while duplicated and isUpgradable need any one.
 * Buying saves each member as purchased and worn, then recomputes stats from save data and applies
 * them to the player.
 */
using UnityEngine;

[System.Serializable]
public class SetItemInfo : ShopItemInfo
{
	#region PUBLIC_MEMBER_VARIABLES
	public int[] _SetItems;
	public float _DiscoutRate;

	#endregion		
	#region PRIVATE_MEMBER_VARIABLES = new
	protected bool m_started = false;

	protected ShopItemInfo[] _SetItemInfo;
	protected string _ItemEffectString;
	#endregion
	#region GETTER_SETTER = new
	
	public override ItemType itemType
	{
		get {
			return ItemType.SET;
		}
	}
	
	public override float discountRate
	{
		get {
			return _DiscoutRate;
		}
	}
	
	public override bool locked
	{
		get {
			return base.locked;
		}
	}
	public override bool wearing
	{
		get {
			// An empty set counts as worn, and also as purchased below, because no member fails
			// the check.
			foreach(ShopItemInfo info in _SetItemInfo)
			{
				if(!info.wearing)
				{
					return false;
				}
			}
			return true;
		}
	}
	public override bool purchased
	{
		get {
			foreach(ShopItemInfo info in _SetItemInfo)
			{
				if(!info.purchased )
				{
					return false;
				}
			}
			return true;
			
		}
	}
	
	public bool duplicated
	{
		get {
			// Unlike purchased, one owned member is enough here, flagging a set that overlaps
			// items already bought.
			foreach(ShopItemInfo info in _SetItemInfo)
			{
				if( info.purchased )
				{
					return true;
				}
			}
			
			return false;
			
		}
	}
	
	public override int UpgradeCount
	{
		get {
			// A set has no upgrade count of its own; UpgradeItem passes upgrades on to each
			// member.
			return 0;
		}
	}
	
	public override int maxUpgradeCount
	{
		get {
			return base.maxUpgradeCount;
		}
	}
	
	public override bool isUpgradable
	{
		get {
			foreach(ShopItemInfo info in _SetItemInfo)
			{
				if(info.isUpgradable)
				{
					return true;
				}
			}
			return false;
		}
	}
	
	public ShopItemInfo[] setItems
	{
		get {
			return _SetItemInfo;
		}
	}
	
	#endregion

	public void Init()
	{
		// m_started makes Init run once, so later calls keep the first lookup.
		if(m_started)
			return;
		
		_itemType = ItemType.SET;
		
		int itemCount = _SetItems.Length;
		_SetItemInfo = new ShopItemInfo[itemCount];
		int foundCount = 0;
		
		// Missing IDs are skipped and found items are packed to the front. For example, IDs
		// {3,9,5} with 9 missing give [3,5], and Resize trims the array to 2. The set's level
		// becomes the highest member level.
		for(int i=0; i<itemCount; ++i)
		{
			ShopItemInfo itemInfo = ShopData.instance.GetItemInfo(_SetItems[i]);
			if(null == itemInfo)
				continue;
			
			_SetItemInfo[foundCount] = itemInfo;
			
			_level = Mathf.Max(_level, itemInfo.level);
			++foundCount;
		}
		
		System.Array.Resize(ref _SetItemInfo, foundCount);
		m_started = true;
	}

	public override string GetItemMergedEffectString()
	{
		// Slots are indexed by the effect type's integer value, so types must fall in 0 to 4.
		int effectTypeCount = 5;
		ItemEffect[] mergedEffects = new ItemEffect[effectTypeCount];
		System.Collections.Generic.List<ItemEffect> innerEffect = new System.Collections.Generic.List<ItemEffect>();
		
		foreach(ShopItemInfo itemInfo in setItems)
		{
			
			foreach(ItemEffect effect in itemInfo.MergedEffect)
			{
				int typeID = (int)effect.type;
				if(null == mergedEffects[typeID])
				{
					mergedEffects[typeID] = new ItemEffect();
					mergedEffects[typeID]._type = effect.type;
				}
				
				// Ranges add up per type. For example, members with JAB 1–2 and 3–4 give JAB 4–6.
				mergedEffects[typeID]._min += effect._min;
				mergedEffects[typeID]._max += effect._max;
			}
		}

		// The output order is fixed whatever the member order, and types with no contribution are
		// left out.
		StatUpgradeInfo.Type effecIndex;
		effecIndex = StatUpgradeInfo.Type.JAB;
		if(null != mergedEffects [(int)effecIndex])
		{
			innerEffect.Add (mergedEffects [(int)effecIndex]);
		}

		effecIndex = StatUpgradeInfo.Type.HOOK;
		if(null != mergedEffects [(int)effecIndex])
		{
			innerEffect.Add (mergedEffects [(int)effecIndex]);
		}

		effecIndex = StatUpgradeInfo.Type.UPPERCUT;
		if(null != mergedEffects [(int)effecIndex])
		{
			innerEffect.Add (mergedEffects [(int)effecIndex]);
		}

		effecIndex = StatUpgradeInfo.Type.MENTAL;
		if(null != mergedEffects [(int)effecIndex])
		{
			innerEffect.Add (mergedEffects [(int)effecIndex]);
		}

		effecIndex = StatUpgradeInfo.Type.HEALTH;
		if(null != mergedEffects [(int)effecIndex])
		{
			innerEffect.Add (mergedEffects [(int)effecIndex]);
		}

		return GameEventHandler.GetItemEffectString(innerEffect.ToArray());
	}

	public override void UpgradeItem()
	{
		foreach(ShopItemInfo itemInfo in setItems)
		{
			itemInfo.UpgradeItem();
		}
	}

	public override void OnBuyItem()
	{
			FlurryHelper.OnBuyItem(referenceName, true);
			CologHelper.OnBuyItem(referenceName);

		// Each member is worn in the slot for its item type, so a later member of the same type
		// replaces an earlier one.
		foreach(ShopItemInfo itemInfo in setItems)
		{
			SaveData.SetItemPurchased(itemInfo.itemID, true);
			SaveData.SetWearedItemID((int)itemInfo.itemType, itemInfo.itemID);
		}
		
		// The upgrade and wearing data are read back after saving, so the recomputed stats include
		// the new set.
		StatUpgradeInfo buyInfo = SaveData.GetUpgrade();
		int[] buyItems = SaveData.GetWearingItems();
		
		ShopData.ApplyItemEffect(buyInfo, buyItems);
		GameManager.instance.player.SetStats(buyInfo);
	}
}
