/*
 * Popup for buying a level-up that shows the fee for the current level, the level text and an
 * experience bar animation. Training settles any running animation and asks GameManager to run
 * PurchaseLevelUp after 0.1 seconds. OnPurchaseLevelUpSuccess refreshes the fee and starts the
 * bar's level-up animation, which Update counts down until OnAnimEnd refreshes the level. Closing
 * or disabling forces the current panel's bars and texts to final values and broadcasts
 * OnLevelChanged when the level differs from the one seen on enable.
 */
using UnityEngine;

public class UIPopupLevelup : UIPanel {	
	protected SpriteTextHelper 	_fee;
	protected UIExpBarUpdater	_exp;
	protected UITextUpdater		_level;
	
	protected bool	_playing = false;
	protected float	_timeAnim = 0;
	
	protected int	_prevLV;
	
	protected bool	dirty = false;
	
	protected override void Init()
	{
		base.Init();
		
		// The fee text is found by its string id, and the first match wins.
		SpriteTextHelper[] texts = GetComponentsInChildren<SpriteTextHelper>();
		foreach( SpriteTextHelper text in texts )
		{
			if( text.stringId == StringTable.StringId.Menu_SpecialTraining_Fee )
			{
				_fee = text;
				break;
			}
		}
		
		_exp = GetComponentInChildren<UIExpBarUpdater>();
		_level = GetComponentInChildren<UITextUpdater>();
		
		dirty = true;
	}
	
	void Update()
	{
		if( dirty )
		{
			RefreshFeeText();
			RefreshLevel();
			
			dirty = false;
		}
		
		if( !_playing ) return;
		
		// Clamped at zero, so a long frame ends the animation on this update.
		_timeAnim = Mathf.Max( 0, _timeAnim - Time.deltaTime );
		
		if( 0 < _timeAnim ) return;
		
		OnAnimEnd();
	}
	
	void OnEnable()
	{
		_prevLV = SaveData.GetLevel();
		RefreshFeeText();
	}

	void OnDisable()
	{
		OnClosed();
	}
	
	public void Training()
	{
		OnAnimEnd();	// 애니메이션 경과 시간에 상관 없이 최종 값으로 처리한다.
		
		GameManager.instance.Invoke( "PurchaseLevelUp", .1f );
	}
	
	public void Close()
	{
		GUIEventHandler.instance.EndPopup();
		OnClosed();
	}
	
	public void OnPurchaseLevelUpSuccess()
	{
		RefreshFeeText();
		
		if( null != _exp )
		{
			_timeAnim = _exp.LevelUp();
			// A zero duration from LevelUp means no animation, so the end state is applied right
			// away.
			_playing = ( 0 < _timeAnim )? true : false;
		}
		
		if( !_playing ) 		OnAnimEnd();
	}
	
	void RefreshLevel()
	{
		if( null == _level ) return;
		
		_level.Refresh();
	}
	
	void RefreshFeeText()
	{
		if( null == _fee ) return;

		int curLevel = SaveData.GetLevel();
		int fee = Constants.instance.GetLevelUpCost( curLevel );
		
		_fee.Refresh( fee );
	}
	
	void OnAnimEnd()
	{
		RefreshLevel();
		
		// The bar is reset only while the level is at or below the maximum.
		if( null != _exp && SaveData.GetLevel() <= Constants.instance.maxLevel ) _exp.Reset();
		
		_playing = false;
	}
	
	/// <summary>
	/// Runs from both Close and OnDisable.
	/// </summary>
	protected void OnClosed()
	{
		UIPanelBase curPanel = UIPanelManager.instance.CurrentPanel;
		if( null != curPanel )
		{
			// 최종 값으로 세팅.
			UIExpBarUpdater[] exps = curPanel.GetComponentsInChildren<UIExpBarUpdater>();
			foreach( UIExpBarUpdater exp in exps )
			{
				exp.RefreshImmediately();
			}
			
			UITextUpdater[] texts = curPanel.GetComponentsInChildren<UITextUpdater>();
			foreach( UITextUpdater text in texts )
			{
				text.Refresh();
			}
		}
		
		if( _prevLV != SaveData.GetLevel() )
		{
			GUIEventHandler.instance.BroadcastMessageToCurrentPanel("OnLevelChanged");
		}
	}
}
