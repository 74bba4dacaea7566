/*
 * Front controller of the gacha shop screen, switching between a shop selector and the shop body
 * held in UIPanelGachaSub. On enable it waits for startup, sets the shop customer, shows a loading
 * message and requests shop data; the reply replaces _gachaShops, fills the selector and shows it.
 * Picking a shop sets _shopIndex and asks the body panel to rebuild its item table, and prev/next
 * paging moves the same index. A static Instance lets the body panel, selector and buttons reach
 * it for purchase checks, error popups and going back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Diagnostics;

/// <summary>
///  ガチャショップ画面先端。実態は UIPanelGachaSub クラスに
/// </summary>
public class UIPanelGachaShop : UIPanel {
	
	/// <summary>
	/// _shopIndex indexes this array; curGachaShop and curShopId read it without bounds checks, so
	/// the index must stay inside the array.
	/// </summary>
	public GachaShopItem[] _gachaShops; //ガチャショップ内容	
	public int _shopIndex;
		
	public UIPanelGachaSub _panelGachaShop;
	public UIPanelGachaSelect _panelGachaSelect;
	public UIButton _backBtn;
	
	private enum GACHASHOP_STATE {
		_SHOW_SELECTOR,	//ショップセレクター表示
		_SHOW_GACHASHOP,//各種ガチャ選択
	}
	GACHASHOP_STATE _state;

	/// <summary>
	/// Assigned in Awake; whichever instance woke last is the one Instance returns.
	/// </summary>
	static UIPanelGachaShop _instance;
	
	/// <summary>
	/// しょっぷインスタンス
	/// </summary>
	public static UIPanelGachaShop Instance {
		get { return _instance; }
	}
	
	public GachaMode CurMode
	{
		get{ return (GachaMode)GameManager.instance.curGameMode; }
	}

	
	/// <summary>
	/// 現在割り当てられているガチャショップを返す。
	/// </summary>
	public GachaShopItem curGachaShop
	{
		get { return _gachaShops[_shopIndex]; }
	}
	
	/// <summary>
	/// IDでショップを入手する。
	/// </summary>
	/// <param name='id'>
	/// ID。
	/// </param>
	public GachaShopItem GetGachaItem(string id)
	{
		// Returns the first shop whose id matches exactly, or null if none does.
		foreach (GachaShopItem shop in this._gachaShops) {
			if(shop._shopId == id){
				return shop;
			}
		}
		return null;
	}
	
	public string curShopId{
		get { return _gachaShops[_shopIndex]._shopId;}
	}

	void Awake(){
		_instance = this;

	}

	void OnEnable(){
		// Retries every 0.01 seconds until m_started is set, so Init runs only after startup has
		// finished.
		if(!m_started){
			Invoke("OnEnable",0.01f);
			return;
		}
		if(null == _gachaShops){
			return;
		}
	
		Init();
			

	}
	

	/// <summary>
	/// ガチャショップして。
	/// </summary>
	protected void Init(){
		
		//ここで表示させると、データ開始前に宣言されて悪さをするので、起動時にここで入れないといけない。
		ShopData.instance.SetCustomer(GameManager.instance.player);

		// メインフレームを初期化、セレクタを表示
		CommonAction.Show(_panelGachaSelect.transform, false);
		CommonAction.Show(_panelGachaShop.transform, false);
		
		// OnResultShopInfo calls EndPopup first thing when the reply arrives.
		UIMessageBox.instance.Begin(null, null, string.Empty, StringTable.instance.GetItem(StringTable.StringId.Online_Login),  UIMessageBox.MessageType.NONE);		
		GachaHelper.Instance.RequestGachaShopInfo(new GachaHelper.ResultShopInfo(this.OnResultShopInfo));
	}
	
	/// <summary>
	/// ガチャ情報取得時の処理
	/// </summary>
	protected void OnResultShopInfo (TallenorResult result, params GachaShopItem[] shops) {
		MonoBehaviour.print(result);
		GUIEventHandler.instance.EndPopup();			
		if(result.IsSuccess){
			// The received shops are copied into a fresh array and paging restarts at the first
			// shop.
			this._gachaShops = new GachaShopItem[shops.Length];
			shops.CopyTo(this._gachaShops,0);
			this._shopIndex = 0;
			
			ChangeShop(GACHASHOP_STATE._SHOW_SELECTOR);
			
			//ガチャの名称を表示する
			foreach (GachaShopItem shop in shops) {
				_panelGachaSelect.MakeGachaList(shop);
			}
		}else{
			// An expired result leaves through GUIEventHandler's back handler; any other failure
			// closes via OnBack.
			if(result.ErrorCode == TallenorResult.ERROR_CODE.ERR_EXPIRED){			
				ShowErrorPopup(StringTable.instance.GetItem(StringTable.StringId.Online_WrongVersion), GUIEventHandler.instance.OnShopItemBack);
			}else{
			    // ガチャ情報の取得通信でエラー発生
			    ShowErrorPopup( StringTable.instance.GetItem(StringTable.StringId.Text_Gacha_ERR_INVALID_PARAMETER), this.OnBack);
			}
		}
		
	}
	
	public bool isAvailablePrev(){
		if( _shopIndex > 0){
			return true;
		}
		return false;
	} 

	public bool isAvailableNext(){
		// For example with 3 shops, index 1 has a next shop but index 2 does not.
		if((_gachaShops.Length -1) > _shopIndex){
			return true;
		}
		return false;
	} 
		
	/// <summary>
	/// 値段とメッセージのポップアップを表示する。
	/// </summary>
	public bool isAvailablePurchase(int cost){
		
		// Checks run in order: unavailable shop, then level limit, then balance; the first failure
		// shows its own popup and returns false. With level 5 and a limit of 10 the level popup
		// appears even if the balance covers the cost.
		if(curShopId == string.Empty){
			// ガチャ情報の取得通信でエラー発生
			ShowErrorPopup( StringTable.instance.GetItem(StringTable.StringId.Text_Gacha_ERR_INVALID_PARAMETER), this.OnBack);
			return false;
		}
	
		if(SaveData.GetLevel() < curGachaShop._limitLevel){
			GUIEventHandler.instance.OnShopItemLevelLimit(curGachaShop._limitLevel);
			return false;
		}
		
		if(SaveData.GetTallenor() < cost){
			GUIEventHandler.instance.OnNotEnoughTallenor();
			return false;
			
		}
		return true;

	}
	
	public void NextGachaShop(){
		if(isAvailableNext()){
			// A neighbour whose data failed to parse has an empty id; it is refused with an error
			// popup and the index is not moved.
			if(!_gachaShops[_shopIndex+1].IsAvailable){
				ShowErrorPopup( StringTable.instance.GetItem(StringTable.StringId.Text_Gacha_ERR_INVALID_PARAMETER), this.OnBack);
				return;
			}
			_shopIndex++;
			_panelGachaShop.CreateItemTable(curGachaShop);
		}
	}

	public void PrevGachaShop(){
		if(isAvailablePrev()){
			if(!_gachaShops[_shopIndex-1].IsAvailable){
				ShowErrorPopup( StringTable.instance.GetItem(StringTable.StringId.Text_Gacha_ERR_INVALID_PARAMETER), this.OnBack);
				return;
			}
			_shopIndex--;
			_panelGachaShop.CreateItemTable(curGachaShop);
		}
	}	
	
	public void ShowGachaShop(int shopIndex){
		// The index must be set before CreateItemTable, which reads curGachaShop and the pager
		// checks.
		this._shopIndex = shopIndex;
		ChangeShop(GACHASHOP_STATE._SHOW_GACHASHOP);
		_panelGachaShop.CreateItemTable(curGachaShop);
	}	
	
	/// <summary>
	/// The back button is shown in list mode and hidden in buy mode; the body panel handles the
	/// rest of each switch.
	/// </summary>
	void OnListAction(){
		CommonAction.Show(_backBtn.transform,true);
		_panelGachaShop.OnListAction();
	}	

	void OnBuyAction(){
		CommonAction.Show(_backBtn.transform,false);
		_panelGachaShop.OnBuyAction();
	}

	public void OnPunchAction(){
		_panelGachaShop.OnPunchAction();
	}
	
	/// <summary>
	/// ガチャ操作完了。
	/// 排出したアイテム情報を渡すと、演出が開始される。
	/// </summary>
	/// <param name='prize'>
	/// Prize.
	/// </param>
	public void DoPunchActionEnd(float delay, params ItemIndicator[] _prize){
		_panelGachaShop.DoPunchActionEnd(delay, _prize);
	}

	/// <summary>
	/// Maps an indicator to its shop data by type; boosts are looked up by booster type and id,
	/// while GOLD and STAR ignore _itemId and use fixed arguments.
	/// </summary>
	public static ShopItemInfo IndicatorToInfo(ItemIndicator indicator) {
		ShopItemInfo info = null;
		switch (indicator._type) {
		case ItemIndicator.ItemType.SET:
			info = ShopData.instance.GetSetItem(indicator._itemId);
			break;
		case ItemIndicator.ItemType.BOOST_XP:
			info = ShopData.instance.GetItemInfo(eBoosterType.XP, indicator._itemId);
			break;
		case ItemIndicator.ItemType.BOOST_GOLD:
			info = ShopData.instance.GetItemInfo(eBoosterType.COIN, indicator._itemId);
			break;
		case ItemIndicator.ItemType.NORMAL:
			info = ShopData.instance.GetItemInfo(indicator._itemId);
			break;
		case ItemIndicator.ItemType.GOLD:
			info = ShopData.instance.GetItemInfo(eMoney.GOLD, 1);
			break;
		case ItemIndicator.ItemType.STAR:
			info = ShopData.instance.GetItemInfo(eMoney.STAR, 0);
			break;
		}
		return info;
	}
	

	/// <summary>
	/// ガチャの状態を変更する。
	/// </summary>
	private void ChangeShop(GACHASHOP_STATE state){
		
		this._state = state;
		CommonAction.Show(_panelGachaShop.transform, state == GACHASHOP_STATE._SHOW_GACHASHOP);
		CommonAction.Show(_panelGachaSelect.transform, state == GACHASHOP_STATE._SHOW_SELECTOR);
		
		// When EventRewardToGacha is set the selector stays hidden even in selector state.
		if(GameManager.instance.EventRewardToGacha){
			CommonAction.Show(_panelGachaSelect.transform, false);
		}
	}
	

	#region Private
	
	/// <summary>
	/// Prints the current call stack, then shows an OK box whose two callbacks are both onClose.
	/// </summary>
	public void ShowErrorPopup(string text, UIMessageBox.Func1 onClose) {
		print (new StackTrace().ToString());
		UIMessageBox.instance.Begin(onClose, onClose, string.Empty, text, UIMessageBox.MessageType.OK);		
	}
	
	/// <summary>
	/// ガチャを閉じる
	/// </summary>
	public void OnBack() {
		// Back from the selector leaves the gacha screen; back from a shop only returns to the
		// selector.
		switch (this._state) {
		case GACHASHOP_STATE._SHOW_SELECTOR:
			// 機能呼び出し元のパネルに戻る
			GUIEventHandler.instance.OnShopItemBack();
			//ガチャショップを画面を消す
			CommonAction.Show(_panelGachaSelect.transform, false);
			CommonAction.Show(_panelGachaShop.transform, false);
			break;
		case GACHASHOP_STATE._SHOW_GACHASHOP:
			ChangeShop(GACHASHOP_STATE._SHOW_SELECTOR);
			break;
		}
	}

	#endregion
	
	[Serializable]
	public class ItemIndicator
	{
		public enum ItemType{
			NORMAL,	//普通アイテム
			SET,	//アイテムセット
			BOOST_XP,
			BOOST_GOLD,
			GOLD,
			STAR,
		}
		
		public ItemType _type;
		public int _itemId;
		
		public ItemIndicator(ItemType type, int id){
			this._type = type;
			this._itemId = id;
		}
		
		/// <summary>
		/// Parses "TYPE:id", where TYPE must match an ItemType name exactly, e.g. "SET:12" gives
		/// SET and 12. A bad type or id throws SystemException with the input in the message.
		/// </summary>
		public ItemIndicator(string json){
			string[] waku = json.Split(':'); 
			if( Enum.IsDefined(typeof(ItemType), waku[0])){							
				this._type = (ItemType)Enum.Parse(typeof(ItemType), waku[0]);
			}else{
				string message = string.Format("ItemIndicator ParseException (ItemType) : {0}" ,json);
				throw new SystemException(message);
			}
			if(!int.TryParse( waku[1], out _itemId)){
				string message = string.Format("ItemIndicator ParseException (ItemCode) : {0}" ,json);
				throw new SystemException(message);
			}
		}
		
		public override string ToString ()
		{
			// Writes the same "TYPE:id" form that the string constructor reads.
			return string.Format("{0}:{1}", _type, _itemId);
		}
		
	}
	
	[Serializable]
	public class GachaShopItem
	{
		public string _shopId; // ガチャごとの一意ID
		public string _dispNameId;	//  ガチャの名前

		public ItemIndicator[] _prizeItems;   // 景品
		public int _limitLevel;			///< 最低必要レベル
		public int _oneTimeCost; // 支払いコスト1
		public int _multipleCost; // 支払いコスト2
		public int _oneTimeCount; 
		public int _multipleCount ;
	
		public GachaShopItem(string shopId, TallenorGacha.GachaItemData itemData){
				try {
					// info is a JSON object; numbers are decoded as doubles and truncated to int.
					Hashtable info = (Hashtable) MiniJSON.jsonDecode(itemData.info);
					this._shopId = shopId;				
					this._dispNameId = itemData.shopName;
					this._limitLevel = (int) MiniJSON.TryParse<double>(info, "LimitLevel");
					this._oneTimeCost = (int) MiniJSON.TryParse<double>(info, "OneTimeCost");
					this._multipleCost = (int) MiniJSON.TryParse<double>(info, "MultipleCost");
					// A single buy always yields one item; the multi-buy count comes from
					// BuyLimit.
					this._oneTimeCount = 1;
					this._multipleCount =  (int) MiniJSON.TryParse<double>(info, "BuyLimit");
					
					ArrayList waku = MiniJSON.TryParse<ArrayList>(info, "PrizeCount");
					_prizeItems = new ItemIndicator[waku.Count];
					int idx = 0;
					foreach (string jsonstr in waku) {					
						_prizeItems[idx] = new ItemIndicator(jsonstr);
						idx++;
					}
				
				}catch(Exception e){
					this._shopId = string.Empty;
					MonoBehaviour.print(e.ToString());
				}
		}
		
		public string DispName{
			get { return _dispNameId; }
		}
		

		public string ToJSONString(){
			Hashtable ht = new Hashtable();
			
			// Writes the level, both costs and the prize strings.
			ht.Add("LimitLevel", _limitLevel );
			ht.Add("OneTimeCost",  _oneTimeCost);
			ht.Add("MultipleCost",  _multipleCost);

			List<string> waku = new List<string>();
			foreach (ItemIndicator item in _prizeItems) {
				waku.Add(item.ToString());
			}
			
			ht.Add("PrizeCount", waku.ToArray());
			
			return MiniJSON.jsonEncode(ht);		
		}
		
		public bool IsAvailable{
			get{
			return this._shopId != string.Empty;
			}
		}
		
		
	}	
}
