/*
 * Body of the gacha screen for one shop: builds the prize list with grade badges, fills the
 * description panel and pager buttons, and switches between a list mode and a buy mode with a
 * punch machine. UIPanelGachaShop drives it through CreateItemTable and the action methods, and it
 * calls back into that panel's Instance for paging state, purchase checks and error popups.
 * _curGachaShop, set by CreateItemTable, is what item selection and the buy handlers read.
 */
using UnityEngine;
using System;


/// <summary>
/// ガチャ本体処理。
/// インスタンスを切替えるだけで、異なるガチャに対応できるようにす予定。
/// 操作タイプも変更する。
/// </summary>
public class UIPanelGachaSub : UIPanel {
		
	public UIScrollList _itemList; // ガチャ選択一覧
	public GameObject _prevBtn; //戻るボタン
	public GameObject _nextBtn; //次へボタン
	
	//お品書き
	public SpriteTextHelper _shopName;
	public SpriteTextHelper _selectItemName;
	public UIBtnLevelUpDesc _levelUpBtn;	///< レベルアップ表示
	
	// 個別に用意される、ガチャアイテム表示プレハブ
	protected UIGachaItemDesc _desc;
		
	public GameObject _gradePrefab;
	public GameObject PunchMachinePrefab;
	public GameObject[] _cameraSeq;	//演出レラティブプレハブ

	protected PunchMachine _punchMachine;
	protected UIPanelGachaShop.GachaShopItem _curGachaShop;
	protected GameObject _curSeq;
	


	void OnEnable(){
		// Waits for startup like the shop panel, then caches the UIGachaItemDesc found among its
		// children.
		if(!m_started){
			Invoke("OnEnable",0.01f);
			return;
		}
		Init();
		
	}
	
	private void Init(){
		//PanelGachaShopの子供のUIGachaItemDescを持ってくる
		 _desc = this.GetComponentInChildren<UIGachaItemDesc>();
	}
	
	private void OnDisable(){
		try{
			//マシンがいたら殺す
			if(null != _punchMachine){
				CommonAction.SafeDestroy(_punchMachine.gameObject);
			}
		}catch(System.Exception e){
			MonoBehaviour.print(e.ToString());
		}
	}
	
	/// <summary>
	/// ガチャアイテムのグレードを表示する。
	/// </summary>	
	private void SetItemGrade(UIPanelGachaShop.ItemIndicator.ItemType _grade, ref UIShopItem item){
		
		// Boosts, GOLD and STAR all share badge animation 2.
		GameObject grade = CommonAction.CreateGameObjectAndAttach(this._gradePrefab, item.gameObject);
		PackedSprite spr = grade.GetComponent<PackedSprite>();
		//0 Set  1 Normal  2 Boost
		switch(_grade){
		case UIPanelGachaShop.ItemIndicator.ItemType.SET:
	        spr.PlayAnim(0);
			break;
		case UIPanelGachaShop.ItemIndicator.ItemType.NORMAL:
	        spr.PlayAnim(1);
			break;
		case UIPanelGachaShop.ItemIndicator.ItemType.BOOST_XP:
		case UIPanelGachaShop.ItemIndicator.ItemType.BOOST_GOLD:
	        spr.PlayAnim(2);
			break;
		case UIPanelGachaShop.ItemIndicator.ItemType.GOLD:
		case UIPanelGachaShop.ItemIndicator.ItemType.STAR:
	        spr.PlayAnim(2);
			break;
		}
	} 

	/// <summary>
	/// ガチャアイテムの取得
	/// </summary>
	private void MakeItemList(params UIPanelGachaShop.ItemIndicator[] prizeItems){
		this._itemList.ClearList(true);
		foreach (UIPanelGachaShop.ItemIndicator indicator in prizeItems) {
			ShopItemInfo info = UIPanelGachaShop.IndicatorToInfo(indicator);				
			// Each row's icon prefab comes from its ShopItemInfo, and rows are added in prize
			// order so a row's Index matches its position in _prizeItems.
			UIShopItem item = this._itemList.CreateItem(info.GetIconPrefab()) as UIShopItem;
			SetItemGrade(indicator._type, ref item);
			item.data = info;
			item.RefreshIcon_Gacha();
		}

		//スクロールリストのバグか、タップするまで後列が更新されない。
		//なので暫定でスクロールの再計算させる。
		this._itemList.ScrollListTo(1f);
		this._itemList.ScrollListTo(0f);
	}

	/// <summary>
	/// ガチャ台本のアイテムリストを作成
	/// </summary>
	public void CreateItemTable(UIPanelGachaShop.GachaShopItem shop)
	{
		try {
			// Set first, since OnItemSelect and the buy handlers read it; camera sequence 0 is the
			// list view.
			_curGachaShop = shop;
			SetCurSequence(0);
			
			this.MakeItemList(shop._prizeItems);	
			// Uses UIPanelGachaShop's current index, so paging must update that index before this
			// call.
			ShowHidePagerBtn();
			
			//ガチャの名称を表示する
			
			this._shopName.setText(shop.DispName);
			this._selectItemName.setText(string.Empty);
			this._levelUpBtn.RefreshLevel();
			
			this._desc.Reset();
			this._desc.RefreshCost(shop._oneTimeCost, shop._multipleCost);
			this._desc.RefreshCount(shop._oneTimeCount, shop._multipleCount);
			this._desc.RefreshDiscount(shop._shopId);
		}catch(System.Exception e){
			Debug.Log(e.ToString());
			UIPanelGachaShop.Instance.ShowErrorPopup( StringTable.instance.GetItem(StringTable.StringId.Text_Gacha_ERR_INVALID_PARAMETER), UIPanelGachaShop.Instance.OnBack);
		}
	}
	
	/// <summary>
	/// 台本のカメラ位置を変更する。
	/// </summary>	
	private void SetCurSequence(int seqIndex){
		
		// Only one camera sequence exists at a time; index 0 is used for list mode and 1 for buy
		// mode.
		if(null != _curSeq){
			CommonAction.SafeDestroy(_curSeq);
		}
		_curSeq = CommonAction.CreateGameObject(this._cameraSeq[seqIndex]);
		
	}
	
	/// <summary>
	/// ページャーのボタン表示をコントロール。
	/// </summary>	
	private void ShowHidePagerBtn(){
		// Both are shown first, then hidden at the ends; on the first of several shops only the
		// next button stays.
		CommonAction.Show(_nextBtn.transform,true);
		CommonAction.Show(_prevBtn.transform, true);
		
		if(!UIPanelGachaShop.Instance.isAvailablePrev()){
			CommonAction.Show(_prevBtn.transform, false);
		}
		if(!UIPanelGachaShop.Instance.isAvailableNext()){
			CommonAction.Show(_nextBtn.transform, false);	
		}
	}
	
	/// <summary>
	/// ガチャアイテムの所持数を更新する。
	/// </summary>
	private void RefreshItems(){
		for (int idx = 0; idx < this._itemList.Count; idx++) {
			UIShopItem item = this._itemList.GetItem(idx) as UIShopItem;
			item.RefreshIcon_Gacha();
		}
	}
		
	/// <summary>
	/// 選択モードに移行。
	/// </summary>
	public void OnListAction(){	
		//マシンがある場合はマシンを止める
		if(null != _punchMachine){
			_punchMachine.enabled = false;
		}
		//カメラの切り替えと初期化
		SetCurSequence(0);
		RefreshItems();
	
		// List mode restores the panel's scale and turns input off; buy mode below does the
		// opposite and hides the panel by scaling it to zero.
		this.transform.localScale = Vector3.one;
		
		InputManager.instance.inputEnabled = false;
	}
	
	/// <summary>
	/// ガチャモードに移行。
	/// </summary>
	public void OnBuyAction(){
		//カメラの切り替え
		SetCurSequence(1);
		InputManager.instance.inputEnabled = true;
		this.transform.localScale = Vector3.zero;
		// The machine is created on the first buy and afterwards only re-enabled; OnListAction
		// disables it and OnDisable destroys it.
		if(null == _punchMachine){
			_punchMachine = CommonAction.CreateGameObject(PunchMachinePrefab).GetComponent<PunchMachine>();
		}else{
			_punchMachine.enabled = true;
		}
	}
	
	#region E.VENT
	/// <summary>
	/// ガチャ一覧のタッチイベント。
	/// </summary>
	/// 	
	private void OnItemSelect() {
		UIShopItem item = this._itemList.SelectedItem as UIShopItem;
		ShopItemInfo info = item.data as ShopItemInfo;	
		UIPanelGachaShop.ItemIndicator indicator = _curGachaShop._prizeItems[item.Index];
		this._selectItemName.setText( info.displayName);
		this._desc.RefreshDesc(indicator._type, info);
	}
	
	private void OnBuyMultiple() {	
		// The purchase is passed to the current game mode only after the level and balance checks
		// succeed.
		if(UIPanelGachaShop.Instance.isAvailablePurchase(_curGachaShop._multipleCost)){
			UIPanelGachaShop.Instance.CurMode.OnBuyGacha(_curGachaShop._multipleCost, _curGachaShop._multipleCount);
		}
	}
	
	private void OnBuyOnce() {
		if(UIPanelGachaShop.Instance.isAvailablePurchase(_curGachaShop._oneTimeCost)){
			UIPanelGachaShop.Instance.CurMode.OnBuyGacha(_curGachaShop._oneTimeCost, _curGachaShop._oneTimeCount);
		}
	}
	
	/// <summary>
	/// ガチャ演出開始トリガー
	/// </summary>
	public void OnPunchAction(){
		// Needs a machine, which exists only after OnBuyAction has run.
		_punchMachine.OnPunchAction();
	}
	
	/// <summary>
	/// ガチャ終了演出トリガー
	/// </summary>
	public void DoPunchActionEnd(float delay, params UIPanelGachaShop.ItemIndicator[] _prize){
		_punchMachine.OnPunchActionEnd(delay, _prize);
	} 
	
	#endregion
}
