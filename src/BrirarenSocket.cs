/*
 * Registers one item purchase with a game server over a socket. Start stores the purchase details
 * and opens the connection on a background thread. Once connected, onConnected sends a V3 purchase
 * packet built from those details, with each text field encoded as ASCII and padded or cut to a
 * set width by NormalizeList. A V2 or V3 reply only sets _reserveClose, and the next Update then
 * closes the socket through ForceDisconnect. _forceDisconnect decides in onDisconnected whether
 * the socket asks its NetEventHandler to remove it.
 */
using System.Threading;
using System.Net.Sockets;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Collections.Generic;
using System.Security;
using System;

using Network;
using SelleRel;
using BiscuitPacket;

using UnityEngine;
using Debug = UnityEngine.Debug;

public class BrirarenSocket : GameSocket
{
	private NetEventHandler _handler;
	/// <summary>
	/// Start writes this before the connect thread starts, and ConnectThreadMain reads it on that
	/// thread.
	/// </summary>
	private SelleRel.ServerAddress _connect_addr = new SelleRel.ServerAddress();
	private int _packetCounter = 0;
	/// <summary>
	/// ForceDisconnect sets this just before Close, and every connect attempt clears it again;
	/// while it is true, onDisconnected leaves the handler's list alone.
	/// </summary>
	private bool _forceDisconnect = false;
	/// <summary>
	/// Reply handlers or outside code set this; Update acts on it at most once per frame and clears
	/// it before closing.
	/// </summary>
	private bool _reserveClose = false;
	private Thread _connect_thread = null;

	private int _gameID;
	private string _aid = string.Empty;
	private string _seqID = string.Empty;
	private string _itemName = string.Empty;
	private int _itemPrice;
	private int _saleCode;
	private string _appVer = string.Empty;
	private string _lvStage = string.Empty;
	private int _companyCode;
	
    /// <summary>
    /// Encryption is turned off for this connection through the base class's _useCryptor.
    /// </summary>
    public BrirarenSocket( NetEventHandler handler ) : base("gameserver.example")
	{
		_handler = handler;
		_useCryptor = false;
	}
	
	public bool forceDisconnect
	{
		get { return _forceDisconnect; }
	}
		
	public bool ReserveClose
	{
		get { return _reserveClose; }
		set { _reserveClose = value; }
	}
	
	public void ForceDisconnect()
	{
		_forceDisconnect = true;
		Close();
	}
	
	/// <summary>
	/// Every call overwrites the purchase fields, but only the first call sets the address, port
	/// and thread, so a later call never starts a new connection. The stored fields are read when
	/// onConnected builds the packet.
	/// </summary>
	public void Start( string address, int port, string aid, string seqID, int gameID, string itemName, int itemPrice, int saleCode, string appVer, string lvStage, int companyCode )
	{
		Debug.Log ("[Connect BrirarenSocket] address : " + address +", port : " + port);
		_aid = aid;
		_seqID = seqID;
		_gameID = gameID;
		_itemName = itemName;
		_itemPrice = itemPrice;
		_saleCode = saleCode;
		_appVer = appVer;
		_lvStage = lvStage;
		_companyCode = companyCode;

		if( _connect_thread == null ) {
			_connect_addr._ip = address;
			// The cast keeps the low 16 bits, so a port outside 0 to 65535 wraps instead of
			// failing.
			_connect_addr._port = (ushort)port;
			_connect_thread = new Thread(new ThreadStart( ConnectThreadMain ));
			_connect_thread.Start();
		}
	}
	
	private void ConnectThreadMain()
	{
		// This runs on the background thread, so Connect may block without stalling the caller of
		// Start.
		Connect( _connect_addr._ip, _connect_addr._port );
	}	
	
	/// <summary>
	/// Clearing _forceDisconnect here means a ForceDisconnect from an earlier connection does not
	/// suppress handler removal for this one. A failed attempt is only logged, and nothing retries
	/// it.
	/// </summary>
	protected override void onConnected( Exception e )
	{
		_forceDisconnect = false;
		
		if( e == null ) {
			Debug.Log( "BrirarenSocket - Connection Succeeded" );	
			Send_CS_BUY_ITEM_REG_V3();
		} else {
		    Debug.Log( "BrirarenSocket - Connection Failed!! - " + e.ToString() );
		}
	}
	
	/// <summary>
	/// If ForceDisconnect did not request the drop, the handler is told to drop this socket.
	/// </summary>
	protected override void onDisconnected( Exception e )
	{
		Debug.Log( string.Format("[BrirarenSocket], disconnected, ex:{0}", e.Message ) );
		
		if( _forceDisconnect ) {
			Debug.Log( "[BrirarenSocket], _forceDisconnect" );
		} else {
			_handler.RemoveBrirarenSocket( this );
		}
	}
	
	protected override void onEndAuthenticated()
	{
		Debug.Log ("BrirarenSocket-onEndAuthenticated");
	}

	/// <summary>
	/// base.Update runs first; the reserved close then happens here, outside the packet handlers
	/// that asked for it.
	/// </summary>
	public override void Update()
	{
		base.Update();
		
		if( _reserveClose ) {
			_reserveClose = false;
			ForceDisconnect();
		}
	}
	
	protected override void onHandlePacket( UInt16 cmd, ReceivedPacket packet )
	{
		Debug.Log ("RECV PACKER : "+ cmd);
		
		// Only the two purchase reply IDs are handled; any other decoded packet is just logged.
		switch( cmd ) {
			case SelleRel.Briraren_SC_BUY_ITEM_REG_V2.ID: Recv_CS_BUY_ITEM_REG_V2( packet as SelleRel.Briraren_SC_BUY_ITEM_REG_V2); break;
			case SelleRel.Briraren_SC_BUY_ITEM_REG_V3.ID: Recv_CS_BUY_ITEM_REG_V3( packet as SelleRel.Briraren_SC_BUY_ITEM_REG_V3); break;
			default:
				Debug.Log( "unhandle packet, command_id : " + cmd );
			break;
		}
	}

	public void Recv_CS_BUY_ITEM_REG_V2( SelleRel.Briraren_SC_BUY_ITEM_REG_V2 data )
	{
		Debug.Log ("Recv_CS_BUY_ITEM_REG_V2 ack=" + data._ack);
		switch (data._ack) {
			case 1:
			break;
			
			case -1:
			break;
			
			case -2:
			break;
		}
		
		// The reply ends the exchange, and every ack value leads to the same deferred close.
		_reserveClose = true;
	}

	public void Recv_CS_BUY_ITEM_REG_V3( SelleRel.Briraren_SC_BUY_ITEM_REG_V3 data )
	{
		Debug.Log ("Recv_CS_BUY_ITEM_REG_V3 ack=" + data._ack);
		switch (data._ack) {
			case 1:
			break;
			
			case -1:
			break;
			
			case -2:
			break;
		}
		
		// As with V2, any ack value leads to a close on the next Update.
		_reserveClose = true;
	}
	
	private void printPacket( ReceivedPacket packet )
	{
		_packetCounter++;
		
		Type t = packet.GetType();
		foreach( string s in ParseUtil.Print( packet ) )
			Debug.Log( String.Format( "[received] {0}({1}) : {2}", t.Name, _packetCounter, s ) );
	}
	
	// called from reading thread when socket has received the packet like a stream
	protected override void onAsyncHandlePacket( UInt16 cmd, ReceivedPacket packet )
	{
	}
	
	/// <summary>
	/// Decoding goes to PacketList.CreatePacket, which throws for a command ID it does not know.
	/// </summary>
	protected override ReceivedPacket createPacket( UInt16 cmd, BinaryReader b )
	{
		return SelleRel.PacketList.CreatePacket( cmd, b );
	}
	
	protected void Send_CS_BUY_ITEM_REG_V2()
	{
		Debug.Log("Send_CS_BUY_ITEM_REG_V2 seqID=" + _seqID);
		SelleRel.Briraren_CS_BUY_ITEM_REG_V2 packet = new SelleRel.Briraren_CS_BUY_ITEM_REG_V2();
		packet._phoneNumber = getPhoneNumber();
		packet._udid = getPhoneNumber();
		packet._phoneModel = getPhoneModel();
		packet._gid = _gameID;
		packet._itemName = getItemName();
		packet._itemPrice = _itemPrice;
		packet._itemPayCode = getItemSeq();
		packet._saleCode = (byte)(_saleCode);
		packet._appId = getAid();
		// Unlike V3, this takes the company code from the platform: 5 on Android and 4 elsewhere,
		// whatever value was given to Start.
		packet._companyCode = (byte)(Application.platform == RuntimePlatform.Android ? 5 : 4);
		
		Send( packet );
	}

	protected void Send_CS_BUY_ITEM_REG_V3()
	{
		Debug.Log("Send_CS_BUY_ITEM_REG_V3 seqID=" + _seqID);
		SelleRel.Briraren_CS_BUY_ITEM_REG_V3 packet = new SelleRel.Briraren_CS_BUY_ITEM_REG_V3();
		// getPhoneNumber encodes the device UUID, so _uuid carries the UUID. _phoneNumber and
		// _udid carry the zero-padded "0" from getZeroNumber.
		packet._uuid = getPhoneNumber();
		packet._phoneNumber = getZeroNumber();
		packet._udid = getZeroNumber();
		packet._phoneModel = getPhoneModel();
		packet._gid = _gameID;
		packet._itemName = getItemName();
		packet._itemPrice = _itemPrice;
		packet._itemPayCode = getItemSeq();
		// The cast keeps only the low 8 bits; for example, a sale code of 300 is sent as 44.
		packet._saleCode = (byte)(_saleCode);
		packet._appId = getAid();
		packet._appVer = getAppVer();
		packet._lvStage = getLvStage();
		packet._curSlot = 0;
		packet._companyCode = (byte)(_companyCode);
		
		Send( packet );
	}
		
	/// <summary>
	/// Each getter below turns one string into a field of set width. Encoding.ASCII replaces
	/// characters outside ASCII with '?', and NormalizeList then sets the length, here 12 bytes to
	/// match _itemPayCode.
	/// </summary>
	protected List<Byte> getItemSeq()
	{
		List<Byte> byteList;
		try {
			byteList =  new List<Byte>( Encoding.ASCII.GetBytes( _seqID ) );
		} catch( FormatException ) {
			byteList = new List<Byte>();
		}
		
		NormalizeList(ref byteList, 12);		
		return byteList;
	}

	protected List<Byte> getAid()
	{
		List<Byte> byteList;
		try {
			byteList =  new List<Byte>( Encoding.ASCII.GetBytes( _aid ) );
		} catch( FormatException ) {
			byteList = new List<Byte>();
		}
		
		NormalizeList(ref byteList, 20);		
		return byteList;
	}

	protected List<Byte> getAppVer()
	{
		List<Byte> byteList;
		try {
			byteList =  new List<Byte>( Encoding.ASCII.GetBytes( _appVer ) );
		} catch( FormatException ) {
			byteList = new List<Byte>();
		}
		
		NormalizeList(ref byteList, 10);		
		return byteList;
	}

	protected List<Byte> getLvStage()
	{
		List<Byte> byteList;
		try {
			byteList =  new List<Byte>( Encoding.ASCII.GetBytes( _lvStage ) );
		} catch( FormatException ) {
			byteList = new List<Byte>();
		}
		
		NormalizeList(ref byteList, 20);		
		return byteList;
	}

	protected List<Byte> getItemName()
	{
		List<Byte> byteList;
		try {
			byteList =  new List<Byte>( Encoding.ASCII.GetBytes( _itemName ) );
		} catch( FormatException ) {
			byteList = new List<Byte>();
		}
		
		NormalizeList(ref byteList, 40);		
		return byteList;
	}
	
	/// <summary>
	/// Unity's SystemInfo.deviceModel fills a 20-byte field.
	/// </summary>
	protected List<Byte> getPhoneModel()
	{
		List<Byte> byteList;
		try {
			byteList = new List<Byte>( Encoding.ASCII.GetBytes( SystemInfo.deviceModel ) );
		} catch( FormatException ) {
			byteList = new List<Byte>();
		}

		NormalizeList(ref byteList, 20);		
		return byteList;
	}
	
	/**
	 * BrirarenSocket -> Handle magic number 
	 */
	protected List<Byte> getZeroNumber()
	{
		List<Byte> byteList;
		try {
			byteList = new List<Byte>( Encoding.ASCII.GetBytes( "0" ) );
		} catch( FormatException ) {
			byteList = new List<Byte>();
		}

		NormalizeList(ref byteList, 64);		
		return byteList;
	}
	
	/// <summary>
	/// Despite its name, this encodes RalratiaHelper.getDeviceUUID() into a 64-byte field.
	/// </summary>
	protected List<Byte> getPhoneNumber()
	{
		List<Byte> byteList;
		try {
			byteList =  new List<Byte>( Encoding.ASCII.GetBytes( RalratiaHelper.getDeviceUUID() ) );
		} catch( FormatException ) {
			byteList = new List<Byte>();
		}

		NormalizeList(ref byteList, 64);		
		return byteList;
	}

	/// <summary>
	/// Adds zero bytes up to length and then drops anything past it, so the list always ends with
	/// exactly length entries. For length 12, "abc" becomes 3 bytes plus 9 zeros, and a 15-byte
	/// value loses its last 3. The packets' Length getters depend on this exact width.
	/// </summary>
	protected void NormalizeList( ref List<Byte> src, int length )
	{
		while( src.Count < length ) {
			src.Add( 0 );
		}
		
		if( length < src.Count ) {
  	    		src.RemoveRange( length, src.Count - length );
		}
	}
	
}
