/*
 * A reusable popup dialog that shows a title and a message and offers one of several button
 * layouts chosen by MessageType. Awake wires every present button to this component by method name
 * and records the scene positions of the OK, Yes and No buttons. Begin stores the caller's
 * callbacks, lays out the buttons through UpdateButtons and opens the popup. Each answer handler
 * ends the popup first and then runs its stored callback, and the close button reroutes to the
 * declining or acknowledging answer. The last instance to run Awake is reachable through the
 * static instance property.
 */
using UnityEngine;

public class UIMessageBox : UIPanel {
	public delegate void Func1( );
	
	public enum MessageType
	{
		NONE	= 0,
		OK		= 1,
		CANCEL	= 2,
		OKCANCEL= 3,
		YESNO	= 4,
	}
	
	/// <summary>
	/// Panel that was current when Begin ran; it is left unchanged when Begin is called while this
	/// box is already current, so a repeated message keeps the earlier panel.
	/// </summary>
	protected UIPanelBase _prevPanel = null;
	
	public SpriteText[] _spriteTitle;
	public SpriteText[] _spriteMessage;
	
	public UIButton 	_btnOK;
	public UIButton 	_btnCancel;
	public UIButton 	_btnYes;
	public UIButton 	_btnNo;
	public UIButton 	_btnClose;
	
	public PackedSprite _iconWaiting; //대기 아이콘.
	
	/// <summary>
	/// Layout slots copied in Awake from the buttons' scene positions; UpdateButtons reuses them,
	/// so OKCANCEL, for example, puts OK on the Yes slot and Cancel on the No slot.
	/// </summary>
	protected Vector3 _posOK = Vector3.zero;
	protected Vector3 _posYes = Vector3.zero;
	protected Vector3 _posNo = Vector3.zero;
	
	protected Func1 _funcOK = null;
	protected Func1 _funcCancel = null;
	protected Func1 _funcYes = null;
	protected Func1 _funcNo = null;
	
	/// <summary>
	/// Holds only the non-null answer buttons (OK, Cancel, Yes, No, in that order); the close
	/// button is kept out, so UpdateButtons never parks it off screen.
	/// </summary>
	protected UIButton[]	_buttons = null;
	
	protected MessageType _type = MessageType.OK;
	protected static UIMessageBox _instance = null;
	
	/// <summary>
	/// Hidden answer buttons are moved 1000 units down as well as hidden.
	/// </summary>
	private static Vector3 offsetDisable = new Vector3(0, -1000, 0);
	
	public static UIMessageBox instance
	{
		get { return _instance; }
	}
	public Vector3 posOK
	{
		get { return _posOK; }
	}
	
	private void Awake()
	{
		// singleton.
		_instance = this;
		
		int nButtons = 0;
		int idxButton = 0;
		
		// Counting first sizes the array exactly; with only OK and Cancel assigned, nButtons is 2
		// and they fill slots 0 and 1.
		nButtons = ( null != _btnOK ) ? ( nButtons + 1 ) : nButtons;
		nButtons = ( null != _btnCancel ) ? ( nButtons + 1 ) : nButtons;
		nButtons = ( null != _btnYes ) ? ( nButtons + 1 ) : nButtons;
		nButtons = ( null != _btnNo ) ? ( nButtons + 1 ) : nButtons;
		
		_buttons = new UIButton[ nButtons ];
		
		if( null != _btnOK )
		{
			// Buttons call back by method name, so these strings must match the handler names
			// below.
			_btnOK.scriptWithMethodToInvoke = this;
			_btnOK.methodToInvoke = "OnBtnOK";
			
			_buttons[ idxButton++ ] = _btnOK;
			
			_posOK = _btnOK.transform.localPosition;
		}
		
		// Cancel has no slot of its own; UpdateButtons moves it to the OK slot or the No slot.
		if( null != _btnCancel )
		{
			_btnCancel.scriptWithMethodToInvoke = this;
			_btnCancel.methodToInvoke = "OnBtnCancel";
			
			_buttons[ idxButton++ ] = _btnCancel;
		}
		
		if( null != _btnYes )
		{
			_btnYes.scriptWithMethodToInvoke = this;
			_btnYes.methodToInvoke = "OnBtnYes";
			
			_buttons[ idxButton++ ] = _btnYes;
			
			_posYes = _btnYes.transform.localPosition;
		}
		
		if( null != _btnNo )
		{
			_btnNo.scriptWithMethodToInvoke = this;
			_btnNo.methodToInvoke = "OnBtnNo";
			
			_buttons[ idxButton++ ] = _btnNo;
			
			_posNo = _btnNo.transform.localPosition;
		}
		
		if( null != _btnClose )
		{
			_btnClose.scriptWithMethodToInvoke = this;
			_btnClose.methodToInvoke = "OnBtnClose";
		}
	}
	
	/// <summary>
	/// func1 feeds the affirmative slot (OK or Yes) and func2 the negative one (Cancel or No); with
	/// CANCEL only func2 is kept, and with NONE neither is stored.
	/// </summary>
	public void Begin( Func1 func1, Func1 func2, string msgTitle, string msgText, MessageType type )
	{
		_type = type;
		
		SetTitle( msgTitle );
		SetMessage( msgText );	
		switch( type )
		{
		case MessageType.OK:
			{
				_funcOK = func1;
			}
			break;
			
		case MessageType.CANCEL:
			{
				_funcCancel = func2;
			}
			break;
			
		case MessageType.OKCANCEL:
			{
				_funcOK = func1;
				_funcCancel = func2;
			}
			break;
			
		case MessageType.YESNO:
			{
				_funcYes = func1;
				_funcNo = func2;
			}
			break;
		}
		
		UpdateButtons();
		
		if( this != UIPanelManager.instance.CurrentPanel ) // 자기 자신이 아닌 경우에만 저장한다.
		{
			_prevPanel = UIPanelManager.instance.CurrentPanel;
		}

		GUIEventHandler.instance.BeginPopup( this );
	}
	
	/// <summary>
	/// Shows a string-table entry as an untitled OK box.
	/// </summary>
	public void Begin(StringTable.StringId type)
	{
		string msg = StringTable.instance.GetItem(type);
		
		Begin(string.Empty, msg);
	}
	
	public void Begin(string msgTitle, string msgText)
	{
		// The default OK answer just ends the popup through BringInPrevPanel.
		Begin(BringInPrevPanel, null, msgTitle, msgText, MessageType.OK );
	}
	
	public void BringInPrevPanel()
	{
		GUIEventHandler.instance.EndPopup();
	}
	
	public void SetTitle( string title )
	{
		foreach( SpriteText item in _spriteTitle )
		{
			item.Text = title;
		}
	}
	
	public void SetMessage( string msg )
	{
		foreach( SpriteText item in _spriteMessage )
		{
			item.Text = msg;
		}
	}
	
	protected void UpdateButtons()
	{
		// Every answer button is hidden and parked first, so only the ones re-enabled below stay
		// visible.
		foreach( UIButton item in _buttons )
		{
			EnableButton( item, false, offsetDisable );
		}
		
		bool isShow = true;	// 종료 버튼 상태.
		
		switch( _type )
		{
		case MessageType.OK:
			{
				EnableButton( _btnOK, true, _posOK );
			}
			break;
			
		case MessageType.CANCEL:
			{
				EnableButton( _btnCancel, true, _posOK );
			}
			break;
			
		case MessageType.OKCANCEL:
			{
				EnableButton( _btnOK, true, _posYes );
				EnableButton( _btnCancel, true, _posNo );
			}
			break;
			
		case MessageType.YESNO:
			{
				EnableButton( _btnYes, true, _posYes );
				EnableButton( _btnNo, true, _posNo );
			}
			break;
			
		// NONE leaves all answer buttons hidden, hides the close button and shows the waiting icon
		// instead.
		case MessageType.NONE:
			{
				isShow = false;
			}
			break;
		}
		
		EnableButton( _btnClose, isShow );
		ShowWaitingIcon( !isShow );
	}
	
	protected void ShowWaitingIcon( bool show )
	{
		if( null == _iconWaiting ) return;
		
		// The icon is shown or hidden by scale, not by deactivating it.
		_iconWaiting.transform.localScale = ( true == show )? Vector3.one : Vector3.zero;
	}
	
	protected void EnableButton( UIButton btn, bool enable )
	{
		// The enable flag is cleared before being set to the requested value, and the hidden state
		// follows that value.
		btn.controlIsEnabled = false;
		btn.controlIsEnabled = enable;
		
		btn.Hide( false == enable );
	}
	
	protected void EnableButton( UIButton btn, bool enable, Vector3 position )
	{
		EnableButton( btn, enable );
		btn.transform.localPosition = position;
	}
	
	public void OnBtnOK()
	{
		// The popup is ended before the stored callback runs; a missing callback is skipped.
		GUIEventHandler.instance.EndPopup();
		if( null != _funcOK ) _funcOK();
	}
	
	public void OnBtnCancel()
	{
		GUIEventHandler.instance.EndPopup();
		if( null != _funcCancel ) _funcCancel();
	}
	
	public void OnBtnYes()
	{
		GUIEventHandler.instance.EndPopup();
		if( null != _funcYes ) _funcYes();
	}
	
	public void OnBtnNo()
	{
		GUIEventHandler.instance.EndPopup();
		if( null != _funcNo ) _funcNo();
	}
	
	public void Close()
	{
		OnBtnClose();
	}
	
	/// <summary>
	/// Close maps to the declining answer: OK and CANCEL fire their single button, OKCANCEL fires
	/// Cancel, YESNO fires No, and NONE does nothing.
	/// </summary>
	public void OnBtnClose()
	{
		switch( _type )
		{
		case MessageType.OK:
			OnBtnOK();
			break;
			
		case MessageType.CANCEL:
			OnBtnCancel();
			break;
			
		case MessageType.OKCANCEL:
			OnBtnCancel();
			break;
			
		case MessageType.YESNO:
			OnBtnNo();
			break;
			
		case MessageType.NONE:
			break;
		}
	}
}
