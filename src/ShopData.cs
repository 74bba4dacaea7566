/*
 * Holds the shop catalogue set in the inspector: items, sets, coin and XP boosters and money
 * entries. It also tracks what the current customer wears. Awake publishes the instance and runs
 * Init once, in this order: unseen "new" items are loaded from save data, sale events are applied,
 * items get index IDs and per-type category lists, sets are indexed, and default parts are marked
 * purchased. SetCustomer fills a current and a backup wearing array. TryOn edits the current
 * array, may persist it, and calls DressUp, which turns item IDs into MultipartsElement arrays for
 * the Multiparts component. New-item flags live in per-type hash sets with a running count,
 * mirrored to save data and a "Costume" notice flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 유저가 가지고 있는 물품에 대한 정보
/// </summary>
public class ShopData : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; the static ApplyItemEffect reads it and does nothing while it is null.
	/// </summary>
	public static ShopData instance;

	public int[] _CustomHead = null;
	public int[] _CustomHair = null;
	/// <summary>
	/// Per equip slot item IDs, -1 for none; GetCustomBoxerItems and GetMultiPartsElements fall
	/// back to them for empty slots, and InitDefaultItems marks each one purchased.
	/// </summary>
	public int[] _DefaultParts = new int[ShopItemInfo.EquipPosCount];	//	Unity에서 실제로 편집하는 대상
	public string _LockedTexture = null;

	public ShopItemInfo[] _items;
	public SetItemInfo[] _sets;
	public ShopItemInfo[] _CoinBoost;
	public ShopItemInfo[] _XpBoost;
	public ShopItemInfo[] Money;

	public ItemSaleEvent[] _SaleEvents;
	protected bool _inited = false;

	public int _CustomFace = -1;

	/// <summary>
	/// One list per item type, indexed by (int)ItemType; InitItemCategory replaces the whole array,
	/// so references to old lists go stale after CategoryRefresh.
	/// </summary>
	protected List<ShopItemInfo>[] _category;

	protected bool _IsPlayer;
	protected Athlete _Customer;
	protected StatUpgradeInfo _CustomerUpgrade;
	/// <summary>
	/// Indexed by item type used as slot number; TryOn writes into this array in place, so callers
	/// holding currentWearings see every change.
	/// </summary>
	protected int[] _CurrentWeaings;
	/// <summary>
	/// Snapshot taken in SetCustomer as a separate array; set try-ons copy it back over the current
	/// wearings before applying the set.
	/// </summary>
	protected int[] _BackupWearings;

	protected List<ItemSaleEvent> _currentSales = new List<ItemSaleEvent>();
	/// <summary>
	/// Events that are on sale but not yet noticed; CheckSaleNotice drains it one popup at a time.
	/// </summary>
	protected Queue<ItemSaleEvent> _noticeSales = new Queue<ItemSaleEvent> ();

	/// <summary>
	/// Maps a level above 1 to the shown items and sets that unlock there; a key exists only for
	/// levels that have such items.
	/// </summary>
	protected Dictionary<int, List<ShopItemInfo>> _UnlockLevels = new Dictionary<int, List<ShopItemInfo>>();
	/// <summary>
	/// Member item ID to set index; when an item belongs to several sets, the set processed last
	/// wins.
	/// </summary>
	protected Dictionary<int, int> _searchSetItem = new Dictionary<int, int>();

#region	property
	public Athlete customer { get { return _Customer; } }
	protected static int ItemTypeCount	=   11;
	/// <summary>
	/// Indexed by (int)itemType; ResetNewItems creates the sets, so SetNewItem, IsNewItem and
	/// HasNewItem depend on LoadNewItems having run first.
	/// </summary>
	protected HashSet<ShopItemInfo>[] _NewItems = new HashSet<ShopItemInfo>[ItemTypeCount];
	/// <summary>
	/// Kept equal to the total size of the _NewItems sets because SetNewItem counts only first
	/// insertions.
	/// </summary>
	protected int _NumNewItem;
	public int numNewItems { get { return _NumNewItem; } }

	public bool isPlayer { get { return _IsPlayer; } }
	public StatUpgradeInfo customerUpgrade { get { return _CustomerUpgrade; } }
	public int[] currentWearings { get { return _CurrentWeaings; } }
	protected int[] backupWearings { get { return _BackupWearings; } }
	public string lockedTexture { get { return _LockedTexture;} }
	public ShopItemInfo[] items { get { return _items; } }
	public SetItemInfo[] sets { get { return _sets; } }
#endregion

	/// <summary>
	/// A null boxer only clears the customer; wearings and upgrade from the previous customer stay
	/// in place.
	/// </summary>
	public void SetCustomer(Athlete boxer)
	{
		_Customer = boxer;

		if (null == boxer)
			return;

		_IsPlayer = GameManager.instance.IsPlayer(boxer);

		if(isPlayer)
		{
			// Save data is read twice so current and backup are distinct arrays, for example one
			// TryOn changes only the current one.
			_CurrentWeaings = SaveData.GetWearingItems();
			// The player's effective stats are the level status plus bought upgrades.
			_CustomerUpgrade = SaveData.GetLevelStatus() + SaveData.GetUpgrade();
			_BackupWearings = SaveData.GetWearingItems();
		}
		else
		{
			_CustomerUpgrade = boxer.upgrades.Clone();
			// Non-player customers get generated items without random category picks, so empty
			// slots fall back to _DefaultParts.
			_CurrentWeaings = GetCustomBoxerItems(false);
			_BackupWearings = (int[])_CurrentWeaings.Clone();
		}
	}

	/// <summary>
	/// Item IDs equal array indices because InitItemCategory numbers _items in order, so lookup is
	/// a bounds-checked index.
	/// </summary>
	public ShopItemInfo GetItemInfo(int id)
	{
		if (id >= 0 && id < items.Length)
		{
			return items[id];
		}
		return null;
	}

	public SetItemInfo GetSetItem(int id)
	{
		if (id >= 0 && id < _sets.Length)
		{
			return _sets[id];
		}
		return null;
	}

	public bool IsSetItem(int itemID)
	{
		return null != GetSetItemInfo(itemID);
	}

	// 아이템 번호로 세트 아이템 정보 찾기.
	public SetItemInfo GetSetItemInfo(int itemID)
	{
		int itemSetID = 0;
		if (false != _searchSetItem.TryGetValue(itemID, out itemSetID))
		{
			return GetSetItem(itemSetID);
		}

		return null;
	}

	public ShopItemInfo GetItemInfo(eBoosterType type, int id)
	{
		ShopItemInfo[] items = null;
		switch (type)
		{
			case eBoosterType.COIN:
				items = _CoinBoost;
				break;
			case eBoosterType.XP:
				items = _XpBoost;
				break;
		}
		// An unknown booster type leaves items null; IDs at or past the array length also give
		// null.
		if (items == null || id >= items.Length)
		{
			return null;
		}
		return items[id];

	}

	public ShopItemInfo GetItemInfo(eMoney type, int id)
	{
		ShopItemInfo[] items = null;
		items = Money;

		if (items == null || id >= items.Length)
		{
			return null;
		}
		return items[id];

	}

	/// <summary>
	/// True only when some shown item or set has exactly this level and it is above 1; level 1
	/// always reports false.
	/// </summary>
	public bool IsItemUnlocked(int level)
	{
		return _UnlockLevels.ContainsKey(level);
	}

	public List<ShopItemInfo> GetUnlockedItems(int level)
	{
		List<ShopItemInfo> items = null;
		_UnlockLevels.TryGetValue(level, out items);

		return items;
	}
	public void Awake()
	{
		instance = this;

		Init();
	}
	void Start()
	{
		// The gacha request completes through InitGachaItem; disabling the component stops its
		// per-frame Unity callbacks.
		GachaHelper.Instance.RequestGachaShopInfo(InitGachaItem);
		enabled = false;
	}

	/// <summary>
	/// On a failed result nothing is added; on success each SET prize adds the set and every
	/// member, and each NORMAL prize adds the single item.
	/// </summary>
	void InitGachaItem(TallenorResult result, params UIPanelGachaShop.GachaShopItem[] shops)
	{
		if (result.IsSuccess == true)
		{
			foreach (var shop in shops)
			{
				foreach (var item in shop._prizeItems)
				{
					switch (item._type)
					{
						case UIPanelGachaShop.ItemIndicator.ItemType.SET:
							{
								var setItem = GetSetItem(item._itemId);
								AddGachaItem(setItem);

								foreach (var e in setItem.setItems)
								{
									AddGachaItem(e);
								}
							}
							break;
						case UIPanelGachaShop.ItemIndicator.ItemType.NORMAL:
							AddGachaItem(GetItemInfo(item._itemId));
							break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Adds to the item's type category unless an entry with the same itemID is already there;
	/// additions come after sorting, so they sit at the end of the list, and an item hidden from
	/// the shop becomes listed this way.
	/// </summary>
	void AddGachaItem(ShopItemInfo item)
	{
		var categoryItems = _category[(int)item._itemType];
		var matchedItem = categoryItems.Find(o =>
			{
				if (o.itemID == item.itemID)
				{
					return true;
				}
				return false;
			});

		if (matchedItem == null)
		{
			categoryItems.Add(item);
		}
	}

	private void Init()
	{
		// Guards against a second Init; CategoryRefresh is the way to rebuild afterwards.
		if(_inited)	return;
		//	확인되지 않은 신규 아이템 셋업
		LoadNewItems();

		// 세일
		InitSaleEventItems();

		// 만들었던 순서대로 처리다 -
		InitItemCategory();

		//	세상에!! 세트아이템이다!
		InitSetItem();

		//	다른거 다~ 세팅되고, 난 입혀지는거!^^
		InitDefaultItems();
		_inited	=	true;
	}

	// 이벤트 셍성
	protected void InitSaleEventItems()
	{
		// Only the current sale list is cleared; the notice queue keeps earlier entries.
		_currentSales.Clear();

		foreach(ItemSaleEvent se in _SaleEvents)
		{
			se.Init();

			if (se.isOnSale)
			{
				_currentSales.Add(se);
				bool notice = se.isNoticed;      
				if(!notice)
    			{
        			_noticeSales.Enqueue( se );
    			}

				// 세일되는 아이템을 찾아 정보를 반영한다
				foreach(int itemID in se.items)
				{
					ShopItemInfo itemInfo = GetItemInfo(itemID);
					if (null == itemInfo)	continue;

					itemInfo.saleEvent = se;
					// Unbought items on sale are flagged new so the shop shows them.
					if (false == itemInfo.purchased)
					{
						SetNewItem(itemInfo);
					}
				}

				foreach(int itemID in se.setItems)
				{
					SetItemInfo itemInfo = GetSetItemInfo(itemID);
					if (null == itemInfo)	continue;

					itemInfo.saleEvent = se;
					if (false == itemInfo.purchased)
					{
						SetNewItem(itemInfo);
					}
				}				
			}
		}

		// Pushes the possibly changed new-item count into the "Costume" notice flag.
		UpdateNoticeNew();
	}

	public ItemSaleEvent PopSaleNotice()
    {
        if (_noticeSales.Count == 0)
        {
            return null;
        }

        return _noticeSales.Dequeue();
    }

	/// <summary>
	/// Each OK press in the message box calls this again, so notices show one after another until
	/// the queue empties, then the popup ends and the panel gets OnCheckSaleEventEnd.
	/// </summary>
	public void CheckSaleNotice()
	{
		ItemSaleEvent se = PopSaleNotice();

		if ( se == null)
		{
			GUIEventHandler.instance.EndPopup();
			GUIEventHandler.instance.BroadcastMessageToCurrentPanel("OnCheckSaleEventEnd");
			return;
		}

		// Marked noticed before the popup shows, so a later InitSaleEventItems will not queue it
		// again.
		se.OnSaleNoticed();
		UIMessageBox.instance.Begin(CheckSaleNotice, null, 
									se.popupTitle, se.popupMsg,
									UIMessageBox.MessageType.OK );
	}

	void UpdateNoticeNew()
	{
		bool hasNewItem = 0 < _NumNewItem;           
		SaveData.SetNoticeNew("Costume", hasNewItem );
	}

	// 사용자의 초기세팅 정보중 아이템 정보가 있다면 반영한다.
	void InitDefaultItems()
	{
		foreach (var itemID in _DefaultParts)
		{
			if (itemID == -1)
			{
				continue;
			}
			SaveData.SetItemPurchased(itemID, true);
		}
	}

	/// <summary>
	/// Every set gets an ID and member lookup entries, hidden ones included; only shown sets enter
	/// the SET category and the unlock-level table. They are appended after the category sort.
	/// </summary>
	void InitSetItem()
	{
		List<ShopItemInfo> items = _category[(int)ShopItemInfo.ItemType.SET];

		int zid = 0;
		foreach (var setItem in _sets)
		{
			setItem.itemID = zid++;
			setItem.Init();

			for (int k = 0; k < setItem._SetItems.Length; k++)
			{
				_searchSetItem[setItem._SetItems[k]] = setItem.itemID;
			}

			if (setItem.isShowOnShop == false)
				continue;


			items.Add(setItem);

			//	레벨 잠금 아이템
			if ( 1 < setItem.level)
			{
				List<ShopItemInfo> levelItems = null;

				if (_UnlockLevels.TryGetValue(setItem.level, out levelItems) == false)
				{
					levelItems = new List<ShopItemInfo>();
					_UnlockLevels.Add(setItem.level, levelItems);
				}

				levelItems.Add(setItem);
			}
		}

	}

	protected void CheckUpgradedItems(ShopItemInfo item)
	{
		var upgradeCount = item.UpgradeCount;
		item.SetItemUpgrade(upgradeCount);
	}

	/// <summary>
	/// Repeats Init's rebuild steps without the guard and without reloading new items.
	/// </summary>
	public void CategoryRefresh()
	{
		// 세일
		InitSaleEventItems();

		// 만들었던 순서대로 처리다 -
		InitItemCategory();

		//	세상에!! 세트아이템이다!
		InitSetItem();

		//	다른거 다~ 세팅되고, 난 입혀지는거!^^
		InitDefaultItems();
	}

	void InitItemCategory()
	{
		var itemTypeCount = (int)ShopItemInfo.ItemType.TOTAL_COUNT;
		_category = new List<ShopItemInfo>[itemTypeCount];

		for (int i = 0; i < itemTypeCount; ++i)
		{
			_category[i] = new List<ShopItemInfo>();
		}

		int id = 0;
		foreach (var item in items)
		{
			// The ID is assigned before the visibility check, so hidden items still keep
			// index-based IDs for GetItemInfo.
			item.itemID	=	id++;      

			if (item.isShowOnShop == false)
				continue;

			CheckUpgradedItems(item);

			_category[(int)item.itemType].Add(item);

			//	레벨 잠금 아이템
			if ( 1 < item.level)
			{
				List<ShopItemInfo> levelItems = null;

				if (_UnlockLevels.TryGetValue(item.level, out levelItems) == false)
				{
					levelItems = new List<ShopItemInfo>();
					_UnlockLevels.Add(item.level, levelItems);
				}

				levelItems.Add(item);
			}
		}

		foreach (var category in _category)
		{
			// Orders each category by priority, then level, then coin cost, then name.
			category.Sort(new ShopItemPriorityComparer());
		}
	}

	public List<ShopItemInfo> GetItemsByType(ShopItemInfo.ItemType t)
	{
		int type = (int)t;
		// Returns null before categories are built or for a type past the array.
		if (_category != null && type < _category.Length)
		{
			return _category[type];
		}
		return null;
	}

	/// <summary>
	/// 상대 커스텀 아이템을 생성한다
	/// </summary>
	/// <param name="randomItems"></param>
	/// <returns></returns>
	public int[] GetCustomBoxerItems(bool randomItems)
	{
		//	커스텀 베스트 얼굴
		//	!! 얼굴팩 3종, 복장 24종류 적용

		int i = 0;
		int maxParts = ShopItemInfo.EquipPosCount;
		int[] items = new int[maxParts]; 

		for(i = 0; i < maxParts; ++i)
		{
			items[i] = -1;
		}

		i = 1;
		if(i < maxParts) items[i] = _CustomFace;

		i = 8;			//	(int)ShopItemInfo.EquipPos.HEAD
		if (i < maxParts && _CustomHead.Length > 0)
		{
			int id	=	CommonAction.RandomValue(0, _CustomHead.Length - 1);
			items[i]	=	_CustomHead[id];
		}

		i = 2;			//	(int)ShopItemInfo.EquipPos.FACE
		if (i < maxParts && _CustomHair.Length > 0)
		{
			int id	=	CommonAction.RandomValue(0, _CustomHair.Length - 1);
			items[i]	=	_CustomHair[id];
		}

		///	아직 적당한 다른 item이 없을때 _DefaultParts값 사용하기
		for(i = 0; i < maxParts; ++i)
		{
			if (items[i] != -1)
			{
				continue;
			}

			if (randomItems)
			{
				// Slot index is cast to item type, relying on slots and item types sharing
				// numbering as TryOn does.
				List<ShopItemInfo> itemList = GetItemsByType((ShopItemInfo.ItemType)i);

				if( itemList != null && 0 < itemList.Count )
				{
					int rnd = CommonAction.RandomValue(0, itemList.Count);
					// The bounds check drops a random value equal to Count, leaving the slot for
					// the default fallback.
					if (rnd < itemList.Count && itemList[rnd] != null)
					{
						items[i] = itemList[rnd].itemID;
					}					
				}
			}

			if( i < _DefaultParts.Length && items[i] == -1)
			{
				items[i] = _DefaultParts[i];
			}
		}

		return items;
	}

	/// <summary>
	/// First, worn items add their elements and mark their type as covered, with duplicate IDs
	/// skipped. Then default parts fill uncovered slots, skipping IDs already used. For example,
	/// items {4, 4, -1} add item 4 once; -1 finds no item, and is not recorded.
	/// </summary>
	public MultipartsElement[] GetMultiPartsElements(int[] items, string face)
	{
		int maxParts = ShopItemInfo.EquipPosCount;
		MultipartsElement head = null;
		bool[] parts = new bool[maxParts];
		List<MultipartsElement> faces = new List<MultipartsElement>();

		Hashtable singleSel	= new	Hashtable();

		for (int i = 0; i < maxParts; ++i)
		{
			parts[i] = false;
		}

		for (int i = 0; i < items.Length; ++i)	//	착용하는 아이템 검색
		{
			int itemID = items[i];
			if (singleSel.ContainsKey(itemID))		continue;

			ShopItemInfo item = GetItemInfo(items[i]);
			if (null == item)	continue;

			int type = (int)item.itemType;

			MultipartsElement e = item._parts.ToElement();
			if (e != null)
			{
				faces.Add(e);
			}

			if (type < parts.Length)
			{
				parts[type] = true;
			}

			// The FACE element is the one that receives a requested face texture. If several
			// are worn, the last one wins.
			if (type == (int)ShopItemInfo.ItemType.FACE)
			{
				head = e;
			}

			singleSel.Add(itemID, 0);
		}

		for (int i = 0, count = Mathf.Min(maxParts, _DefaultParts.Length); i < count; ++i)	//	얻지 않은 부위의 기본 아이템셋 추가
		{
			int itemID = _DefaultParts[i];

			if (parts[i] || singleSel.ContainsKey(itemID)) continue;

			ShopItemInfo item = GetItemInfo(_DefaultParts[i]);
			if (null == item) continue;

			MultipartsElement e = item._parts.ToElement();
			if (e != null)
			{
				faces.Add(e);
			}
			
			singleSel.Add(itemID, 0);
		}

		// The override needs both a non-empty face and a worn FACE item; defaults never set head,
		// so a default face is not retextured.
		if (face.Length > 0 && head != null)	//	요청받은 내용대로 얼굴 바뀜
		{
			head.SetTextureFileName(face);
			head.SetColorMask(string.Empty);
		}

		return faces.ToArray();
	}

	public MultipartsElement[] GetMultiPartsElements(int[] items)
	{
		return GetMultiPartsElements(items, string.Empty);
	}
	/// <summary>
	/// 아이템 스텟을 더해 반환해준다
	/// </summary>
	/// <param name="upgrade"></param>
	/// <param name="items"></param>
	public static void ApplyItemEffect(StatUpgradeInfo upgrade, int[] items)
	{
		if (null == instance || items == null)
		{
			return;
		}

		int spMax = Constants.instance._statusPointMax;
		int stotalMax = Constants.instance._statusTotalPointMax;

		foreach (var itemID in items)
		{
			ShopItemInfo info = instance.GetItemInfo(itemID);
			if (null == info)	continue;

			info.ApplyItemEffect(upgrade, spMax, stotalMax);
		}
	}

	public void DressUp(Athlete boxer, int[] items)
	{
		DressUp(boxer, items, string.Empty, false);
   	}

	public void DressUp(Athlete boxer, int[] items, string face)
   	{
		DressUp(boxer, items, face, false);
	}


	/// <summary>
	/// A null boxer is ignored; after the model is rebuilt the athlete is told through OnDressUp.
	/// </summary>
	public void DressUp(Athlete boxer, int[] items, string face, bool locked)        
	{
		if( null == boxer)	return;				
		DressUp(boxer.gameObject, items, face, locked);        
		boxer.OnDressUp();    
	}

	public void DressUp(GameObject gameObject, int[] items)
	{
		DressUp(gameObject, items, string.Empty, false);
	}

	/// <summary>
	/// Nothing happens without a Multiparts component or with no elements. When locked and a locked
	/// texture is set, every element gets that texture and loses its color mask before the refresh.
	/// </summary>
	public void DressUp(GameObject gameObject, int[] items, string face, bool locked)
	{
		if (null == gameObject)	return;

		Multiparts parts = gameObject.GetComponent<Multiparts>();
		if (null == parts)	return;

		MultipartsElement[] faces = GetMultiPartsElements(items, face);
		if (faces == null || faces.Length == 0)	return;

		if( locked && _LockedTexture.Length > 0 )
		{
			foreach (MultipartsElement f in faces)
			{
				if (null == f) continue;
				f.SetTextureFileName(_LockedTexture);
				f.SetColorMask(string.Empty);
			}
		}

		parts.Refresh(null, faces);
	}

	public void TryOn(ShopItemInfo item)
	{
		TryOn(item, true);
	}

	public void TryOn(SetItemInfo set)
	{
		TryOn(set, true);
	}

	/// <summary>
	/// Sets are routed to the set overload. Otherwise the slot for the item's type is overwritten,
	/// and save data changes only for an equip by the player on a purchased item.
	/// </summary>
	public void TryOn(ShopItemInfo item, bool isEquip)
	{
		if (item is SetItemInfo)
		{
			TryOn((SetItemInfo)item, isEquip);
			return;
		}
		int itemID = item.itemID;
		int type = (int)item.itemType;
		
		
		this.currentWearings[type] = itemID;

		if (isEquip
		&& this.isPlayer
		&& SaveData.IsItemPurchased(itemID))
		{
			SaveData.SetWearedItemID(type, itemID);
		} 
		
		// In REGISTER mode the temporary cached texture path is passed as the face override.
		if (GameManager.instance.curGameMode.modeID == GameModeID.REGISTER)
		  {
			  DressUp(this.customer, this.currentWearings, TextureUtil.tempCacheFilePath);
		  }
		else
		{
			DressUp(this.customer, this.currentWearings);
	   	}
	}

	public void TryOn(SetItemInfo set, bool isEquip)
	{
		// Saving happens only for a purchased set tried on by the player as an equip.
		bool changed = set.purchased && this.isPlayer && isEquip;

		// A set try-on starts from the backup, the wearings the customer had when it
		// was set, so pieces of a previously tried set do not linger. When equipping, the restored
		// slots are saved first and then the set's own slots overwrite them.
		_BackupWearings.CopyTo(_CurrentWeaings, 0);

		if (changed)
		{
			for (int i = 0; i < currentWearings.Length; i++)
			{
				SaveData.SetWearedItemID(i, currentWearings[i]);
			}
		}

		foreach (var item in set.setItems)
		{
			int itemID = item.itemID;
			int type = (int)item.itemType;

			this.currentWearings[type] = itemID;

			if (changed)
			{
				SaveData.SetWearedItemID(type, itemID);
			}
		}
		DressUp(this.customer, this.currentWearings);
	}

	/// <summary>
	/// After keeps every worn item and before drops the one in this type's slot. The slot is
	/// cleared in a copy of currentWearings, so the shared wearing list keeps that item. Types past
	/// the array length compare against the saved wearing items instead.
	/// </summary>
	public void GetItemEffect(ShopItemInfo.ItemType type, ref StatUpgradeInfo before, ref StatUpgradeInfo after)
	{
		// Both start from the same clone, so the only difference is the item effect applied to
		// each.
		before = customerUpgrade.Clone();
		after = customerUpgrade.Clone();

		ApplyItemEffect(after, currentWearings);

		int j = (int)type;
		if (j < currentWearings.Length)
		{
			int[] wearings = (int[])currentWearings.Clone();
			wearings[j] = -1;
			ApplyItemEffect(before, wearings);
		}
		else
		{
			ApplyItemEffect(before, SaveData.GetWearingItems());
		}
	}

	/// <summary>
	/// 입고있는 아이템 ID 반환
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public int GetWearingItem(ShopItemInfo.ItemType type)
	{
		int typeValue = (int)type;
		// -1 means no customer wearings yet or a type outside the array.
		return ((currentWearings == null || typeValue >= currentWearings.Length) ? -1 : currentWearings[typeValue]);
	}

	public bool IsNewItem(ShopItemInfo item)
	{
		int itemType = (int)item.itemType;
		HashSet<ShopItemInfo> newItems = _NewItems[itemType];
		return newItems.Contains(item);
	}

	public bool HasNewItem(ShopItemInfo.ItemType type)
	{
		int itemType = (int)type;
		HashSet<ShopItemInfo> newItems = _NewItems[itemType];
		return 0 < newItems.Count;
	}

	/// <summary>
	/// Null is ignored, which covers saved IDs that no longer resolve; a repeat add leaves the
	/// count unchanged.
	/// </summary>
	protected void SetNewItem(ShopItemInfo newItem)
	{
		if (newItem == null)
		{
			return;
		}
		int itemType = (int)newItem.itemType;
		HashSet<ShopItemInfo> newItems = _NewItems[itemType];
		if (newItems.Contains(newItem))
			return;

		newItems.Add(newItem);
		_NumNewItem++;
	}// SetNewItem

	/// <summary>
	/// 신규 아이템 확인후 초기화
	/// </summary>
	/// <param name="type"></param>
	public void OnCheckItems(ShopItemInfo.ItemType type)
	{
		HashSet<ShopItemInfo> newItems = _NewItems[(int)type];
		if (newItems.Count == 0)
		{
			return;
		}
		// Clamped so the count cannot go below zero.
		_NumNewItem = Mathf.Max(0, _NumNewItem - newItems.Count);
		newItems.Clear();

		SaveNewItems();
		UpdateNoticeNew();
	}//	OnCheckItems

	public void OnLevelUp()
	{
		// Only items unlocking at exactly the new level are flagged, so skipped levels give no
		// flags.
		int level = SaveData.GetLevel();
		List<ShopItemInfo> unlockItems = GetUnlockedItems(level);

		if (null == unlockItems || unlockItems.Count == 0)
			return;

		foreach(var item in unlockItems)
		{
			SetNewItem(item);
		}

		SaveNewItems();
		UpdateNoticeNew();
	}

	/// <summary>
	/// SET entries go to a separate list because set IDs are indices into _sets, not _items.
	/// </summary>
	protected void SaveNewItems()
	{
		List<int> items	=	new List<int>();
		List<int> sets = new List<int>();

		for (int i = 0; i < _NewItems.Length; ++i)
		{
			List<int> l = (i == (int)ShopItemInfo.ItemType.SET	?	sets	:	items);
			foreach (ShopItemInfo item in _NewItems[i])
				l.Add(item.itemID);
		}
		SaveData.SetNewItems(items.ToArray());
		SaveData.SetNewSetItems(sets.ToArray());
	}

	protected void ResetNewItems()
	{
		// Creates missing sets on first use and clears existing ones later, so references stay
		// valid.
		for (int i = 0; i < _NewItems.Length; ++i)
		{
			if (null == _NewItems[i])
			{
				_NewItems[i] = new HashSet<ShopItemInfo>();
			}
			else
			{
				_NewItems[i].Clear();
			}
		}
		_NumNewItem = 0;
	}

	protected void LoadNewItems()
	{
		ResetNewItems();

		// Plain IDs resolve through _items and set IDs through _sets, matching how SaveNewItems
		// split them.
		int[] items = SaveData.GetNewItems();
		foreach (int itemID in items)
		{
			ShopItemInfo item = GetItemInfo(itemID);
			SetNewItem(item);
		}

		int[] setItems = SaveData.GetNewSetItems();
		foreach (int setID in setItems)
		{
			ShopItemInfo item = GetSetItem(setID);
			SetNewItem(item);
		}
	}

	/// <summary>
	/// 아이템이 착용중인지 체크
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public bool IsWearing(int id)
	{
		if (currentWearings == null)
		{
			return false;
		}
		// Linear scan of the wearing array; -1 is found whenever a slot is empty.
		foreach (int num in currentWearings)
		{
			if (num == id)
				return true;
		}
		return false;
	}// IsWearing

	//	Start, Upgrade의 가격 조정을 위해
	public void UpdatePrice()
	{
		//	트레이닝 하기 전이면 레벨 업하기 전 값 적용
		if (GameManager.instance.isTrainingAvailable == false)
		{
			// Before training is available, prices are recomputed without stat input.
			foreach (var item in _items)
			{
				item.UpdateTrainingPrice();
			}
		}
		else
		{
			// Otherwise prices reflect the gap between saved upgrades and the player's current
			// upgrades.
			StatUpgradeInfo beforUpgrade = SaveData.GetUpgrade();
			StatUpgradeInfo afterUpgrade = GameManager.instance.player.upgrades;

			foreach (var item in _items)
			{
				item.UpdateTrainingPrice(beforUpgrade, afterUpgrade);
			}
		}
		
	}

	public void OnStatusChanged()
	{
		UpdatePrice();
	}
};

/// <summary>
/// Sort key order: ascending priority, then level, then coin cost, then case-insensitive reference
/// name.
/// </summary>
public class ShopItemPriorityComparer : IComparer<ShopItemInfo>
{
	static private ShopItemInfo	item1;
	static private ShopItemInfo item2;

	int IComparer<ShopItemInfo>.Compare(ShopItemInfo item1, ShopItemInfo item2)
	{
		if (item1.priority < item2.priority) return -1;
		if (item1.priority > item2.priority) return 1;

		if (item1.level < item2.level) return -1;
		if (item1.level > item2.level) return 1;

		if (item1._coin < item2._coin) return -1;
		if (item1._coin > item2._coin) return 1;

		CaseInsensitiveComparer comparer	=	new	CaseInsensitiveComparer();
		return comparer.Compare(item1.referenceName, item2.referenceName);
	}
}
