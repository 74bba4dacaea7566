/*
 * Runs the gacha shop, where tallenor buys capsules that are opened through a punch action. The
 * mode moves between a list state and an action state through NextAction, which raises the FSM
 * menu event only on a change; the fade-in callback then sets pausability, music and the panel
 * action. A buy records cost and count, TryToHit sends the server request, and OnBuyGachaResult
 * charges tallenor, grants items through GiveItem and hands them to the panel. The prize and
 * upgrade popups run as coroutines, one frame per step, before OnPrizeEnd returns to the list.
 * When GameManager's EventRewardToGacha is set, a single free capsule is drawn from the event
 * reward id and the mode then returns to the main menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaMode : MenuMode {
	
	public enum eGachaState { _SHOP_LIST, _SHOP_ACTION, }
	protected eGachaState _curGachaState;
	protected UIPanelGachaShop _gachaPanel;
    protected bool _pausable;
	/// <summary>
	/// Both stay null until OnBuyGacha sets them; OnLeaveMode clears the count, and TryToHit checks
	/// it.
	/// </summary>
	protected int? _gachaCost;
	protected int? _gachaCount;
	/// <summary>
	/// Counts, per item key string, how many upgrades GiveItem granted. It feeds the upgrade popup
	/// and is emptied in OnPrizeEnd.
	/// </summary>
	private Dictionary<string, int> _upgradeStorage = new Dictionary<string, int>();
	
	public GameObject _hitEffect;
	
	public GachaMode () {
		_modeID = GameModeID.GACHA;
	}
	public override void OnBackButton () {
		// Back works only in the list state and is ignored during the punch action.
		if( _curGachaState == eGachaState._SHOP_LIST) {
			_gachaPanel.Invoke( "OnBack", 0f );
		}
	}
	public override void BringInPanel () {
		// Nothing is set up before the game has started.
		if( false == GameManager.instance.started ) {
			return;
		}
		NextAction( eGachaState._SHOP_LIST );
		GUIEventHandler.instance.BringInGachaPanel();
		_gachaPanel = GUIEventHandler.instance.GetRuntimePanel("Panel_Main_Gacha") as UIPanelGachaShop;
		if (GameManager.instance.EventRewardToGacha)
		{
			// For an event reward draw, the selection panel is scaled to zero so it does not show.
			_gachaPanel._panelGachaSelect.transform.localScale = Vector3.zero;
		}
	}
	
	public override void OnSelected () {
		base.OnSelected ();
		if (GameManager.instance.EventRewardToGacha)
		{
			// The state is set directly here, so the NextAction call inside OnBuyGacha finds no
			// change and raises no FSM event. The free draw starts with cost 0 and count 1 through
			// the panel's current mode.
			_curGachaState = eGachaState._SHOP_ACTION;
			_gachaPanel._panelGachaSelect.transform.localScale = Vector3.zero;
			UIPanelGachaShop.Instance.CurMode.OnBuyGacha(0, 1);
		}
		FlurryHelper.OnGachaEnter();
    }
	
	public void OnBuyGacha( int cost, int count ) {
		OnEnterBuyAction ();
		_gachaCost = cost;
		_gachaCount = count;
		
		FlurryHelper.OnBuyGachaCapsule( cost, _gachaPanel.curShopId );
	}
	
	protected void OnBuyGachaResult( TallenorResult result, 
				                     string[]   ingameitemID, 
	                                 string defaultIngameitemId, 
	                                 out bool[] selectedDefaultIngameitem ) {
		
		// On success the cost is deducted, items are granted and passed to the panel with 2.0, and
		// an event reward draw deletes the claimed champion reward.
		if ( result.IsSuccess ) {
			try {
				SaveData.SetTallenor( SaveData.GetTallenor() - (int)_gachaCost );
				
				//재화가 변동되었으니 패널 갱신을 요청한다.
				GUIEventHandler.instance.BroadcastMessageToCurrentPanel("Refresh");
				UIPanelGachaShop.ItemIndicator[] rewardItems = GiveItem(ingameitemID, defaultIngameitemId, out selectedDefaultIngameitem);
					
				_gachaPanel.DoPunchActionEnd(2.0f, rewardItems);
				
				if (GameManager.instance.EventRewardToGacha)
				{
					SaveData.DeleteChampionReward(SaveData.GetChampionReward());
				}
			}
			catch( System.Exception e ) {
				// Any exception while granting shows an invalid-item error that ends the prize
				// flow, and the out array becomes five false flags.
				print( e.ToString() );
				ShowErrorPopup( StringTable.instance.GetItem( StringTable.StringId.Text_Gacha_ERR_INVALID_ITEM), new UIMessageBox.Func1( OnPrizeEnd) );
				selectedDefaultIngameitem = new bool[5];
			}
			
		} else {
			
			//서버가 구버전
			if(TallenorResult.ERROR_CODE.ERR_EXPIRED == result.ErrorCode)
			{
				ShowErrorPopup(StringTable.instance.GetItem( StringTable.StringId.Online_WrongVersion) , new UIMessageBox.Func1( GUIEventHandler.instance.OnShopItemBack));
			
			}
			else
			{
				//응답불능 처리
				Debug.Log("This Error code : " + result.ErrorCode);
				Debug.Log("This Error Desc : "+result.ErrorDesc);
				ShowErrorPopup( StringTable.instance.GetItem( StringTable.StringId.Text_Gacha_ERR_NETWORK_GENERAL), new UIMessageBox.Func1( OnPrizeEnd) );
				
			}

			selectedDefaultIngameitem = null;
		}
	}
	
	public override void TryToHit( Athlete hitter ) {
		// Without a count from OnBuyGacha, no request is sent and the prize flow ends with an
		// invalid-access error.
		if( null == _gachaCount ) {
			ShowErrorPopup( StringTable.instance.GetItem( StringTable.StringId.Text_Gacha_ERR_INVALID_ACCESS), new UIMessageBox.Func1( OnPrizeEnd) );
			return;
		}
		
		// 수령완료한 응원사용회복보상이 있는지 체크하여 있으면 그것으로 가챠한다.
		if ( GameManager.instance.EventRewardToGacha )
		{
			// An event reward draw always requests one capsule for the stored reward id, while a
			// normal draw uses the panel's shop id and the recorded count. The reply is handled by
			// OnBuyGachaResult, and the hit effect, panel punch and camera shake are started here.
			GachaHelper.Instance.RequestBuyGacha( GameManager.instance.EventRewardToGachaID , 1 , 
                                      new GachaHelper.ResultBuyGacha( OnBuyGachaResult ) );
			
		}
		else
		{
			GachaHelper.Instance.RequestBuyGacha( _gachaPanel.curShopId , (int)_gachaCount, 
			                                      new GachaHelper.ResultBuyGacha( OnBuyGachaResult ) );
			
		}
		
		CommonAction.CreateGameObject( _hitEffect, hitter.GetHitTargetTransform().position ); 
		// 돈통 흔들기
		_gachaPanel.OnPunchAction();
		GameManager.instance.CameraEvent( "CameraShake" );
	}
	
	public void DoAttack( Athlete.NewActionID command ) {
		// The attack is issued only from IDLE or READY, and input is disabled once it starts.
		if( GameManager.instance.player.CheckState( Athlete.StateID.IDLE ) 
			|| GameManager.instance.player.CheckState( Athlete.StateID.READY) ) {
			GameManager.instance.player.DoAction(command);
			InputManager.instance.inputEnabled = false;
		}
	}
	
	public void OnPunchActionEnd( params UIPanelGachaShop.ItemIndicator[] rewardItems ) {
		StartCoroutine( GachaPrizePopupEffect( rewardItems ) );
	}
	
	/// <summary>
	/// Steps the prize provider once per frame until it finishes, then starts the upgrade
	/// coroutine, which does the same over _upgradeStorage and ends with OnPrizeEnd.
	/// </summary>
	public IEnumerator GachaPrizePopupEffect( UIPanelGachaShop.ItemIndicator[] itemInfos ) {
		GachaPrizeProvider provider = new GachaPrizeProvider( itemInfos );
		object oldItem = null;
		while( provider.MoveNext() ) {
			if( !provider.Current.Equals( oldItem ) ) {
				oldItem = provider.Current;				
			}
			yield return null;
		}
		StartCoroutine( UpgradePopupEffect() );
	}
	
	public IEnumerator UpgradePopupEffect() {
		ItemUpgradeProvider provider = new ItemUpgradeProvider( _upgradeStorage );
		while( provider.MoveNext() ) {
			yield return null;
		}
		OnPrizeEnd();
		
	}
	
	private bool ItemValidation( UIPanelGachaShop.ItemIndicator item ) {
		// True means the item can be granted as drawn. A set passes if it is not purchased or is
		// upgradable; a normal item passes if it is not purchased or its upgrade count is below
		// the maximum; every other type passes. False marks a duplicate.
		switch( item._type ){
   		case UIPanelGachaShop.ItemIndicator.ItemType.SET:
			// IAP - 진화형 지원
   			SetItemInfo set = UIPanelGachaShop.IndicatorToInfo( item ) as SetItemInfo;
			// 미구매 SetItem 상품 인지
			if( false == set.purchased ) return true;
			// 진화형 아이템인지
			if( set.isUpgradable) return true;
			
			// 위 조건이 모두 거짓이면 중복 상품이다.
			return false; // (true == set.purchased && false == set.isUpgradable)
			
   		case UIPanelGachaShop.ItemIndicator.ItemType.NORMAL:
    		ShopItemInfo item_info = UIPanelGachaShop.IndicatorToInfo( item );
			// 미구매 상품 인지
			if( false == item_info.purchased ) return true;
			// IAP 진화형 지원
			if( item_info.UpgradeCount < item_info.maxUpgradeCount ) return true;
			
			// 위 조건이 모두 거짓이면 중복 상품이다.
			return false; // (true == item_info.purchased && item_info.UpgradeCount >= item_info.maxUpgradeCount)
			
		default:
			return true;
		}
	}
	
	// 획득처리...
	private UIPanelGachaShop.ItemIndicator[] GiveItem( string[] itemIds, 
		                                               string defaultItem, 
		                                               out bool[] selectedDefaultIngameitem ) {		
		// Both returned arrays line up with itemIds by index: infos holds the item actually
		// granted, and result is true where the default item replaced a duplicate.
		List<bool>                          result = new List<bool>();
		List<UIPanelGachaShop.ItemIndicator> infos = new List<UIPanelGachaShop.ItemIndicator>();
		UIPanelGachaShop.ItemIndicator def = new UIPanelGachaShop.ItemIndicator( defaultItem );
		foreach( string itemId in itemIds ) {
			UIPanelGachaShop.ItemIndicator item = new UIPanelGachaShop.ItemIndicator( itemId );
			int count = 0;
			bool valid = ItemValidation( item );
			if( false == valid )
			{
				// A duplicate is replaced by the default item; result records true so the caller
				// knows it was swapped.
				item = def;
			}
			switch( item._type ){
			case UIPanelGachaShop.ItemIndicator.ItemType.SET:
					// An owned set is upgraded as a whole, and each upgradable member is counted
					// in the upgrade storage under a NORMAL indicator. An unowned set has every
					// member marked purchased.
					SetItemInfo setItem = ShopData.instance.GetSetItem( item._itemId );
					if( setItem.purchased ) {
						foreach( ShopItemInfo itemInfo in setItem.setItems ) {
							if( itemInfo.isUpgradable ) {
								CheckUpgradeStorage( new UIPanelGachaShop.ItemIndicator( UIPanelGachaShop.ItemIndicator.ItemType.NORMAL , itemInfo.itemID ) );
							}
						}
						setItem.UpgradeItem();
					} else {
						foreach( ShopItemInfo itemInfo in setItem.setItems ) {
							SaveData.SetItemPurchased (itemInfo.itemID, true);
						}
					}
				break;
				case UIPanelGachaShop.ItemIndicator.ItemType.NORMAL: {
					ShopItemInfo itemInfo = ShopData.instance.GetItemInfo(item._itemId);
					if( itemInfo.purchased ) {
						if(itemInfo.isUpgradable) {
							CheckUpgradeStorage( item );
						}
						itemInfo.UpgradeItem();
					} else {
						SaveData.SetItemPurchased ( itemInfo.itemID, true);
					}
				} break;
				case UIPanelGachaShop.ItemIndicator.ItemType.BOOST_XP:
					ShopItemInfo boosterInfo1 = ShopData.instance.GetItemInfo(eBoosterType.XP, item._itemId);
					// A booster adds the _min of its first merged effect to the saved charges; for
					// example, a _min of 3 on 2 charges leaves 5.
					count = boosterInfo1.MergedEffect[0]._min;
					SaveData.SetBoostCount( eBoosterType.XP, SaveData.GetBoostCount( eBoosterType.XP ) + count );
				break;
				case UIPanelGachaShop.ItemIndicator.ItemType.BOOST_GOLD:
	                ShopItemInfo boosterInfo2 = ShopData.instance.GetItemInfo(eBoosterType.COIN, item._itemId);
					count = boosterInfo2.MergedEffect[0]._min;
					SaveData.SetBoostCount( eBoosterType.COIN, SaveData.GetBoostCount( eBoosterType.COIN ) + count );
				break;
			case UIPanelGachaShop.ItemIndicator.ItemType.GOLD:
					// For GOLD and STAR, the indicator's _itemId is the amount added; for example,
					// 500 adds 500 coins.
					int savedCoin = SaveData.GetCoin();
					SaveData.SetCoin (savedCoin + item._itemId);
				break;
			case UIPanelGachaShop.ItemIndicator.ItemType.STAR:
					int savedTallenor = SaveData.GetTallenor ();
					SaveData.SetTallenor (savedTallenor + item._itemId);
				break;
			}
			result.Add( !valid );
			infos.Add( item );
		}
		selectedDefaultIngameitem = result.ToArray();
		return infos.ToArray();
	}
	
	private void CheckUpgradeStorage( UIPanelGachaShop.ItemIndicator item ) {
		// Two upgrades of the same item in one draw leave 2 under its ToString key.
		if( _upgradeStorage.ContainsKey (item.ToString ())) 
			_upgradeStorage[item.ToString()] ++;
		else
			_upgradeStorage.Add(item.ToString(), 1);
	}
	
	private void OnPrizeEnd() {
		// Event reward draws clear the flag and id and change to the main menu mode; normal draws
		// return to the shop list.
		_upgradeStorage.Clear();
		if( GameManager.instance.EventRewardToGacha)
		{
			GameManager.instance.EventRewardToGacha = false;
			GameManager.instance.EventRewardToGachaID = string.Empty;
			GameManager.instance.ChangeMode(GameModeID.MENU);
		}
		else
		{
			NextAction( eGachaState._SHOP_LIST );
		}
	}
	private void OnMenuFadeInEnd() {
	}
	private void OnLeaveBuyAction() {
	}
	private void OnEnterBuyAction() {
		GameManager.instance.player.Reset();
		NextAction( eGachaState._SHOP_ACTION );
	}
	
	public override void OnLeaveMode() {
		base.OnLeaveMode();
		// Clearing the count makes any later TryToHit without a new purchase show the
		// invalid-access error.
		_gachaCount = null;
		RestoreWearings();
	}
	private void ShowErrorPopup( string msg, UIMessageBox.Func1 onClose ) {
		// onClose is passed as both callbacks, so it runs however the box is closed.
		UIMessageBox.instance.Begin( 
			onClose,
			onClose,
			string.Empty, 
			msg, 
			UIMessageBox.MessageType.OK
		);
	}
	private void NextAction( eGachaState next_state ) {
		// Only a real state change raises the FSM menu event; setting the same state again does
		// nothing.
		if( _curGachaState != next_state ) {
			_curGachaState = next_state;
			GameManager.instance.FsmEvent("menu");
		}
	}
	// callback from fsm
	private void OnMenuFadeIn() {
		RestoreWearings();
		// The list state is pausable, with full-volume menu music and the list action. The action
		// state is not pausable, plays VS music at 0.8 volume and starts the buy action.
		switch( _curGachaState )
		{
		case eGachaState._SHOP_LIST:
            _pausable = true;
			_gachaPanel.Invoke( "OnListAction", 0f );
			SoundManager.instance.SetBgmVolume(1f);
			SoundManager.instance.PlayBgm("Ready_Menu");
			break;
		case eGachaState._SHOP_ACTION:
			_pausable = false;
			SoundManager.instance.SetBgmVolume(0.8f);
			SoundManager.instance.PlayBgm("Ready_VS");
			_gachaPanel.Invoke( "OnBuyAction", 0f );
			break;
		}
	}
}
