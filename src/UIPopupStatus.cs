/*
 * Popup for spending stat points, with a reset back to the stats saved when Awake ran and
 * callbacks fired on reset and on close. Refresh combines the purchased upgrades with the level
 * stats into a base stat, applies worn items to a copy for the current stat, and passes all three
 * to the status display. Close pushes those final values to every status display on the current
 * panel, ends the popup and then invokes the close callback if one is set.
 */
using UnityEngine;

public class UIPopupStatus : UIPanel {	
	public MonoBehaviour scriptWithMethodToInvoke;	// 팝업을 닫을 때 호출할 콜백 메서드 처리.
	public string methodToInvoke;
	
	//작업중 취소시 돌아갈 스텟레벨 처리용.
	public MonoBehaviour[] scriptWithMethodToInvokeButtons;	//초기화 버튼을 누를 때 callback 함수.
	public string methodsToInvoke;
	
	protected UIStatusUpdater	_status;
	protected UITextUpdater[]	_texts;
	/// <summary>
	/// Captured only in Awake, so every reset returns to that snapshot.
	/// </summary>
	protected StatUpgradeInfo _OriginStatus;
	
	protected bool dirty = false;
	
	void Awake()
	{
		_status = GetComponentInChildren<UIStatusUpdater>();
		_texts = GetComponentsInChildren<UITextUpdater>();
		
		//초기 값 저장용.
		_OriginStatus = SaveData.GetLevelStatus();
	}
	
	void OnEnable()
	{
		dirty = true;	// 첫 로딩 시 Update가 호출되지 않아서 dirty 값 세팅으로 초기화 한다.
		
		if( !m_started ) return;
		
		// The display is reset only on a re-enable after the panel has started.
		if( null != _status ) _status.Reset();
	}
	
	void Update()
	{
		if( dirty )
		{
			Refresh();
			dirty = false;
		}
	}
	
	public void StatusReset()
	{
		SaveData.SetLevelStatus(_OriginStatus); //초기화.
		Refresh();
		
		foreach( MonoBehaviour mono in scriptWithMethodToInvokeButtons )
		{
			// Each listed script gets the same method name, scheduled with zero delay.
			mono.Invoke( methodsToInvoke, 0 );
		}
	}
										 
	public void Refresh()
	{
		StatUpgradeInfo status = SaveData.GetLevelStatus();
		
		foreach( UITextUpdater item in _texts )
		{
			item.SendMessage( "Refresh" );
		}
		
		if( null != _status )
		{
			StatUpgradeInfo baseStat = SaveData.GetUpgrade();
			baseStat.Add( status );
			
			// Item effects are applied to the result of Clone, and baseStat is passed on
			// separately.
			StatUpgradeInfo currentStat = baseStat.Clone();
			ShopData.ApplyItemEffect( currentStat, SaveData.GetWearingItems() );
			
			_status.Refresh( status, baseStat, currentStat );
		}
	}
	
	public void Close()
	{
		UIPanelBase curPanel = UIPanelManager.instance.CurrentPanel;
		if( null != curPanel )
		{
			// 최종 값으로 세팅.
			UIStatusUpdater[] status = curPanel.GetComponentsInChildren<UIStatusUpdater>();
			
			StatUpgradeInfo lStatus = SaveData.GetLevelStatus();
			
			StatUpgradeInfo bStatus = SaveData.GetUpgrade();
			bStatus.Add( lStatus );
			
			StatUpgradeInfo cStatus = bStatus.Clone();
			ShopData.ApplyItemEffect( cStatus, SaveData.GetWearingItems() );
			
			foreach( UIStatusUpdater stat in status )
			{
				stat.RefreshImmediately( lStatus, bStatus, cStatus );
			}
			
		}
		
		GUIEventHandler.instance.EndPopup();
		
		// The callback is skipped when no script or method name is set.
		if( null != scriptWithMethodToInvoke && 0 < methodToInvoke.Length )
		{
			scriptWithMethodToInvoke.Invoke( methodToInvoke, 0 );
		}
	}
	
	private void OnStatusUpgrade()
	{
		Refresh();
	}
}
