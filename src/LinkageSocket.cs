/*
 * Fetches gifts for this device from a game server. Start connects on a background thread, and
 * once connected, onConnected sends a RequestGift carrying the device ID, game ID and sales code.
 * If a ReplyGift reports success, each listed item is stored through SaveData.PushGiftItem.
 * Whatever the result, the socket then sets _reserveClose so the next Update closes it through
 * ForceDisconnect. A disconnect here never asks the handler to remove the socket.
 */
using System;
using System.Collections.Generic;

using System.Text;
using System.Diagnostics;
using System.Security;
using System.Net.Sockets;
using System.Threading;
using System.Security.Cryptography;
using System.IO;

using UnityEngine;
using Debug = UnityEngine.Debug;

using Network;
using SelleRel;
using BiscuitPacket;

public class LinkageSocket : GameSocket
{

	private NetEventHandler _handler;
	private SelleRel.ServerAddress _connect_addr = new SelleRel.ServerAddress();
	private int _packetCounter = 0;
	private bool _forceDisconnect = false;
	private bool _reserveClose = false;
	private Thread _connect_thread = null;
	
    public LinkageSocket( NetEventHandler handler ) : base("gameserver.example")
	{
		_handler = handler;
		// Encryption is turned off through the base class's _useCryptor.
		_useCryptor = false;
	}
	
	public NetEventHandler handler
	{
		get { return _handler; }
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
		// The flag is raised before Close so onDisconnected can tell a requested close from a
		// dropped connection; here it is only logged.
		_forceDisconnect = true;
		Close();
	}
	
	public void Start( string address, int port )
	{
		// Only the first call starts a connection, and later calls are ignored.
		if( _connect_thread == null ) {
			_connect_addr._ip = address;
			_connect_addr._port = (ushort)port;
			_connect_thread = new Thread(new ThreadStart( ConnectThreadMain ));
			_connect_thread.Start();
		}
	}
	
	private void ConnectThreadMain()
	{
		Connect( _connect_addr._ip, _connect_addr._port );
	}	
	
	protected override void onConnected( Exception e )
	{
		_forceDisconnect = false;
		
		// A failed connect does nothing further, and nothing retries it.
		if( e == null ) {
			SendRequestGift();
		} else {
		}
	}
	
	protected override void onDisconnected( Exception e )
	{
		if( _forceDisconnect ) {
			Debug.Log( "[LinkageSocket], _forceDisconnect" );
		}
	}
	
	protected override void onEndAuthenticated()
	{
	}

	public override void Update()
	{
		base.Update();
		
		// The close requested by ReplyGift_Received happens here, after base.Update, rather than
		// inside the packet handler.
		if( _reserveClose ) {
			_reserveClose = false;
			ForceDisconnect();
		}
	}
	
	protected override void onHandlePacket( UInt16 cmd, ReceivedPacket packet )
	{
		// Only ReplyGift is handled; other command IDs are ignored without logging.
		switch( cmd )
		{
		case SelleRel.ReplyGift.ID: ReplyGift_Received( packet as SelleRel.ReplyGift ); break;
		}
	}

	public void ReplyGift_Received( SelleRel.ReplyGift data )
	{
		// The signed result byte is read as a RecvGiftResult. Only RECVGIFTRESULT_SUCCESS grants
		// items; every failure code, like any unknown value, grants nothing.
		SelleRel.RecvGiftResult recv_result = (SelleRel.RecvGiftResult)data._result;
		switch( recv_result )
		{
		case SelleRel.RecvGiftResult.RECVGIFTRESULT_SUCCESS :
			foreach( SelleRel.ItemInfo item in data._itemList )
			{					
				SaveData.PushGiftItem( item._itemIndex, item._itemAmount );
			}
			break;
			
		case SelleRel.RecvGiftResult.RECVGIFTRESULT_DATA_RANGE_OVER :
		case SelleRel.RecvGiftResult.RECVGIFTRESULT_INVALID_DATA :
		case SelleRel.RecvGiftResult.RECVGIFTRESULT_NOT_EXIST_DATA :
		case SelleRel.RecvGiftResult.RECVGIFTRESULT_INTERNAL :
		case SelleRel.RecvGiftResult.RECVGIFTRESULT_UNKNOWN_ERROR :
			break;
			
		default :
			break;
		}
		
		// Every reply ends the exchange, whether it succeeded or not.
		_reserveClose = true;
	}
		
	private void printPacket( ReceivedPacket packet )
	{
		_packetCounter++;
	}
	
	// called from reading thread when socket has received the packet like a stream
	protected override void onAsyncHandlePacket( UInt16 cmd, ReceivedPacket packet )
	{
	}
	
	protected override ReceivedPacket createPacket( UInt16 cmd, BinaryReader b )
	{
		return SelleRel.PacketList.CreatePacket( cmd, b );
	}
	
	protected void SendRequestGift()
	{
		SelleRel.RequestGift packet = new SelleRel.RequestGift();
		
		packet._uuid = getDeviceId();
		// The game ID and sales code come from Constants, and the cast keeps only the low 8 bits
		// of the sales code.
		packet._gameId = Constants.gameID;
		packet._saleCode = (byte)( Constants.salesCode );
			
		Send( packet );
	}
	
	/// <summary>
	/// For the Android or iOS vendor this uses the device UUID, and otherwise
	/// RalratiaHelper.getPhoneNumber(). The ASCII bytes are padded with zeros or cut to exactly 64,
	/// the width RequestGift counts for _uuid.
	/// </summary>
	protected List<Byte> getDeviceId()
	{
		List<Byte> byteList;
		try {
			if( "Android" == Constants.vendor || "iOS" == Constants.vendor ) { 
				byteList = new List<Byte>( Encoding.ASCII.GetBytes( RalratiaHelper.getDeviceUUID() ) );
			} else {
				byteList = new List<Byte>( Encoding.ASCII.GetBytes( RalratiaHelper.getPhoneNumber() ) );
			}
		} catch( FormatException ) {
			byteList = new List<Byte>();
		}

		while( byteList.Count < 64 ) {
			byteList.Add( 0 );
		}
		
		if( 64 < byteList.Count ) {
  	    		byteList.RemoveRange( 64, byteList.Count - 64 );
		}

		return byteList;
	}
}
