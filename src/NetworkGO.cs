/*
 * Runs a Unity component that outlives scene loads and talks to a publisher server over an
 * asynchronous socket, to check gifts and to report purchases. The public entry points only
 * enqueue a fixed run of steps (connect, make connection, request, close), and FixedUpdate runs
 * them one at a time. Each step clears _done, and the next step waits until OnConnect, OnReceive,
 * OnError or OnClose sets it again. OnReceive joins packets that arrive in several chunks, stores
 * gift results and hands the listener to FixedUpdate to call. Errors and closes empty the queue,
 * so any remaining steps are dropped.
 */
using UnityEngine;
using System;
using Network;
using System.Collections;
using System.Security.Cryptography;
using System.Collections.Generic;

public class NetworkGO : MonoBehaviour
{
    /// <summary>
    /// Connect uses these hosts only when the publisher_server setting is empty; _testServer picks
    /// between them.
    /// </summary>
    private const string TestIP = "pubt3.publisher.example";
    private const string RealIP = "pubs3.publisher.example";
    /// <summary>
    /// Connect picks one of these ports by vendor, unless the publisher_port setting is nonzero.
    /// </summary>
    private const int IOS_Port = 10110;
    private const int GN_AN_Port = 10111;
    private const int KT_Port = 10112;
    private const int LGU_Port = 10113;
    private const int SKT_Port = 10114;
    
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one callers reach.
    /// </summary>
    public static NetworkGO instance = null;
        
    /// <summary>
    /// Set by SetActionListener; OnReceive copies it into _executeResponse after a reply whose ack
    /// is 1.
    /// </summary>
    public OnResponse _onResponse;
    /// <summary>
    /// Called once and cleared in FixedUpdate, so the listener runs from the frame loop and not
    /// inside the socket callback.
    /// </summary>
    public OnResponse _executeResponse;
    
    /// <summary>
    /// Set to a network error text by OnError and cleared when CheckGift starts.
    /// </summary>
    private string _retMessage;
    
    public string retMessage
    {
        get { return _retMessage; }
    }
    
    private int _retBuySeq;

    public int retBuySeq
    {
        get { return _retBuySeq; }
    }
    
    /// <summary>
    /// This and the two arrays are reset to 0 and null when CheckGift starts, and are filled only
    /// from a successful gift reply.
    /// </summary>
    private int _retGiftValue;
    
    public int retGiftValue
    {
        get { return _retGiftValue; }
    }
    
    private int[] _retGiftIndex;
    
    public int[] retGiftIndex
    {
        get { return _retGiftIndex; }
    }
    
    private int[] _retGiftAmount;
    
    public int[] retGiftAmount
    {
        get { return _retGiftAmount; }
    }

    /// <summary>
    /// Replaced by CreateSocket on each Connect, and set to null by CloseSocket and OnClose.
    /// </summary>
    private AsyncSocket.AsyncSocketInterface _sock;

    public delegate void OnResponse(Process responseProcess);

    /// <summary>
    /// Each step stores its value here, and the listener receives it to tell which request
    /// answered.
    /// </summary>
    public enum Process
    {
        SocketConnect,
        MakeConnection,
        ItemRequest,
        ItemResult,
        CheckGift,
		Close
    }

    private Process _currentProcess;
	public Process currentProcess
	{
		get { return _currentProcess; }
	}
    /// <summary>
    /// When non-null, Connect uses its IP and port with socket id 1 instead of the settings and
    /// vendor ports.
    /// </summary>
    private GV_Packet.SCGetServerInfo _serverInfo;

    
    public Vendor _vendor;
    private string _phoneNumber;
    private string _phoneModel;
    private string _UUID;
    private string _UDID;
    private string _gameVer;
    private string _itemName;
    private string _itemPayCode;
    private int _itemPrice;
    private string _lvStage;
    private int _curSlot;

    /// <summary>
    /// Read in Start from the is_test_server setting.
    /// </summary>
    private bool _testServer;
    private int _gameID;
    private int _itemSeq;
    private int _itemNameSeq;
    private byte _saleCode;
    private byte _result;
    private int _errCode;
    private int _subErrCode;
    private string _appID;
    private byte _companyCode;

    /// <summary>
    /// True when no partial packet is waiting for more chunks.
    /// </summary>
    private bool _packetEnded = true;
    /// <summary>
    /// Sized to the full length from the header; _packetLength counts the bytes filled so far.
    /// </summary>
    private byte[] _packet;
    private int _packetLength;
    /// <summary>
    /// Gate for FixedUpdate: a new step starts only while this is true.
    /// </summary>
    private bool _done = true;

    /// <summary>
    /// Values run 0 to 10, then jump to 14, 33 and 34, so SALE_CODE_MAX is 35.
    /// </summary>
    public enum SelCode
    {
        SALE_CODE_NONE,
        SALE_CODE_FULL,
        SALE_CODE_DC,
        SALE_CODE_FREE,
        SALE_CODE_BIGI,
        SALE_CODE_W2P,
        SALE_CODE_LIMITED,
        SALE_CODE_APP_STORE,
        SALE_CODE_LGT_FREE_PAY,
        SALE_CODE_TRIAL,
        SALE_CODE_ANDROID,
        SALE_CODE_ANDROID_FREE = 14,
        SALE_CODE_ANDROID_TRIAL_CHANGE_FORMAL = 33,
        SALE_CODE_ANDROID_TRIAL_FORMAL = 34,
        SALE_CODE_MAX
    }
    
    /// <summary>
    /// Start fills _vendor from Constants.vendor by name, so these names must match that string
    /// exactly.
    /// </summary>
    public enum Vendor
    {
        SKT,
        KT,
        LGU,
        Android,
        iOS
    }
    
    public delegate void RunState();
    /// <summary>
    /// Created at the end of Start, so the public request methods must not be called before Start
    /// has run.
    /// </summary>
    Queue<RunState> _executableQueue;

    /// <summary>
    /// DontDestroyOnLoad keeps the connection state and the queue alive across scene changes.
    /// </summary>
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
        useGUILayout = false;
        _onResponse = null;
    }

    void Start()
    {
        _gameVer = Constants.bundleVersion;
        // Enum.Parse throws if Constants.vendor names no member of Vendor.
        _vendor = (Vendor)Enum.Parse(typeof(Vendor), Constants.vendor);
        _testServer = Setting.instance.GetBoolValue("/setting/ralratia/is_test_server");
        
        _saleCode = (byte)Constants.salesCode;
        _gameID = Constants.gameID;
        _appID = Constants.appID;
        _companyCode = (byte)Constants.companyCode;

        _phoneModel = SystemInfo.deviceModel;
        _phoneNumber = RalratiaHelper.getPhoneNumber();
        _UUID = RalratiaHelper.getDeviceUUID();
        _UDID = RalratiaHelper.getDeviceUDID();

        string StrLog = string.Format("GameVer : {0}\nVendor : {1}\nTestServer : {2}\n" +
                                      "SaleCode : {3}\nGameID : {4}\nAppID : {5}\nCompanyCode : {6}\nUUID : {7}\n" +
                                      "UDID : {8}\nPhone Model : {9}\n",
                                      _gameVer, _vendor, _testServer,
                                      _saleCode, _gameID, _appID, _companyCode, _UUID,
                                      _UDID, _phoneModel);
        Debug.Log(StrLog);

        _executableQueue = new Queue<RunState>();
    }

    /// <summary>
    /// Runs at most one queued step per fixed tick, and only while the previous step has finished.
    /// </summary>
    void FixedUpdate()
    {
        try
        {
            if (_done && _executableQueue.Count > 0)
            {
                // Invoke comes before Dequeue, so a step that throws stays at the head of the
                // queue; the catch below only logs it.
                _executableQueue.Peek().Invoke();
                _executableQueue.Dequeue();
            }

            if (_executeResponse != null)
            {
                _executeResponse(_currentProcess);
                _executeResponse = null;
            }
                
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }
    
    /// <summary>
    /// Replaces any earlier listener rather than adding to it.
    /// </summary>
    public void SetActionListener(OnResponse _respListener)
    {
        _onResponse = _respListener;
    }
    
    /// <summary>
    /// When the listener gets CheckGift, retGiftValue, retGiftIndex and retGiftAmount hold the
    /// server's answer.
    /// </summary>
    public void CheckRalratiaGift()
    {
        _executableQueue.Enqueue(Connect);
        _executableQueue.Enqueue(MakeConnection);
        _executableQueue.Enqueue(CheckGift);
        _executableQueue.Enqueue(CloseSocket);
    }
    
    private class PurchaseReportData
    {
        public bool isTallenor;
        public string itemName;
        public string itemId;
        public float itemRealPrice;
        public int itemAmount;
    }
    
    /// <summary>
    /// One shared slot: a second call before the first report step runs overwrites it, so both
    /// queued report steps send the later data.
    /// </summary>
    PurchaseReportData curReport;
    
    /// <summary>
    /// Stores the report, then queues the same connect, handshake and close steps around the report
    /// step.
    /// </summary>
    public void ReportPurchaseResult(bool IsTallenor, string ItemName, string ItemId, float ItemRealPrice, int ItemAmount)
    {
        curReport = new PurchaseReportData();
        curReport.isTallenor = IsTallenor;
        curReport.itemAmount = ItemAmount;
        curReport.itemName = ItemName;
        curReport.itemRealPrice = ItemRealPrice;
        curReport.itemId = ItemId;
        _executableQueue.Enqueue(Connect);
        _executableQueue.Enqueue(MakeConnection);
        _executableQueue.Enqueue(ReportPurchaseResult);
        _executableQueue.Enqueue(CloseSocket);
    }
    
    /// <summary>
    /// Sends the device and game identifiers; OnReceive sets _done once the reply is complete.
    /// </summary>
    private void MakeConnection()
    {
        _done = false;
        _currentProcess = NetworkGO.Process.MakeConnection;
        _sock.Send(
            EncodePacket(new GV_Packet.CSRequestConnection
            (
                 _UUID, 
                 _phoneNumber,  //Get phone number
                 _UDID,   // UDID
                 _phoneModel,     // Phone model
                 _gameVer,
                 _saleCode,    //Sales code
                 _companyCode,   //Company ID
                 _gameID   //Game ID
            ).Packet));
        
        
    }
    
    /// <summary>
    /// Clears the earlier gift results first, so null arrays mean no gift reply has arrived yet.
    /// </summary>
    private void CheckGift()
    {
        _done = false;
        _retGiftValue = 0;
        _retGiftIndex = null;
        _retGiftAmount = null;
        _retMessage = null;
        _currentProcess = NetworkGO.Process.CheckGift;
        _sock.Send(EncodePacket(new GV_Packet.CSRequestGift().Packet));
    }
    
    /// <summary>
    /// Reads curReport, so it only makes sense once the overload with arguments has filled it.
    /// </summary>
    public void ReportPurchaseResult()
    {
        _done = false;
        _currentProcess = NetworkGO.Process.ItemResult;
        
        // 1 marks a tallenor purchase, 2 any other.
        byte ItemType = curReport.isTallenor ? (byte)1 : (byte)2;
        
        byte[] packet = new GV_Packet.CSBuyItemReg(
            ItemType, 
            curReport.itemName,
            curReport.itemId,
            Mathf.CeilToInt(curReport.itemRealPrice),
            curReport.itemAmount,
            "0",   //Dummy Code
            0   //Dummy balance
            ).Packet;
        _sock.Send(EncodePacket(packet));
    }

    /// <summary>
    /// Uses _serverInfo with socket id 1 when it is set; otherwise it uses socket id 0 with the
    /// settings and vendor ports.
    /// </summary>
    private void Connect()
    {
        _done = false;
        if (_serverInfo != null)
        {
            CreateSocket(1);
            _sock.Connect(_appID, _serverInfo.IP, _serverInfo.Port);
        }
        else
        {
            CreateSocket(0);
            // SKT_Port is the default if _vendor matches no case.
            short Port = SKT_Port;
            switch (_vendor)
            {
	            case NetworkGO.Vendor.SKT:	Port = SKT_Port;    break;
	            case NetworkGO.Vendor.KT:	Port = KT_Port;		break;
	            case NetworkGO.Vendor.LGU:	Port = LGU_Port;	break;
	            case NetworkGO.Vendor.Android:	Port = GN_AN_Port;	break;
	            case NetworkGO.Vendor.iOS:	Port = IOS_Port;	break;
            }

            string host = Setting.instance.GetStringValue("/setting/ralratia/publisher_server");
            if (host == "") host = _testServer ? TestIP : RealIP;
            int port = Setting.instance.GetIntValue("/setting/ralratia/publisher_port");
            // A nonzero setting replaces the vendor port; the cast to short turns values above
            // 32767 negative, so 40000 becomes -25536.
            if (port != 0) Port = (short)port;
            // The settings name the host and port; without them, the setting read in Start picks the
            // test host or the live host, and the port depends only on the vendor.
            if (_testServer)
            {
                Debug.Log(_appID + ":" + host + ":" + Port);
                _sock.Connect(_appID, host, Port);
            }
            else
            {
                Debug.Log(_appID + ":" + host + ":" + Port);
                _sock.Connect(_appID, host, Port);
            }
        }
    }

    /// <summary>
    /// Id of the live socket, or -1 after a close; OnError ignores events that carry any other id.
    /// </summary>
    private int _currentSocket = -1;

    /// <summary>
    /// Builds a new client each time and wires every event handler; this method does not close the
    /// earlier socket.
    /// </summary>
    private void CreateSocket(int id)
    {
        _sock = new AsyncSocket.AsyncSocketClient(id);
        _sock.OnConnet += new AsyncSocket.AsyncSocketConnectEventHandler(OnConnect);
        _sock.OnClose += new AsyncSocket.AsyncSocketCloseEventHandler(OnClose);
        _sock.OnSend += new AsyncSocket.AsyncSocketSendEventHandler(OnSend);
        _sock.OnReceive += new AsyncSocket.AsyncSocketReceiveEventHandler(OnReceive);
        _sock.OnError += new AsyncSocket.AsyncSocketErrorEventHandler(OnError);
        _currentSocket = id;
    }

    /// <summary>
    /// Leaves _done false, so the queue waits until OnClose or OnError sets it again.
    /// </summary>
    private void CloseSocket()
    {
        _done = false; 
        if (_sock != null)
        {
            _sock.Close();
        }
        _sock = null;
    }

    private void OnConnect(object sender, AsyncSocket.AsyncSocketConnectionEventArgs e)
    {
        {
            _done = true;
        }
    }

    private void OnSend(object sender, AsyncSocket.AsyncSocketSendEventArgs e)
    {
    }

    /// <summary>
    /// The first chunk of a packet holds the header with the total length. Later chunks are
    /// appended until that many bytes are in. Example: the header says 100 and 60 bytes arrive, so
    /// _packet holds 100 bytes with 60 filled; a chunk of 40 then completes it, but a chunk of 50
    /// is rejected and the state is reset.
    /// </summary>
    private void OnReceive(object sender, AsyncSocket.AsyncSocketReceiveEventArgs e)
    {
		Debug.Log("[UNITY] NetworkGO.cs - OnReceive()");
        Debug.Log(" [UNITY] NetworkGO  : " + e.ToString());
        if (_packetEnded)
        {
            short Length = GV_Packet.GetLengthFromHeader(e.ReceiveData);    // Data에서 Packet 전체 Length
            // Also rejects a first chunk longer than its header length, so one chunk can never
            // carry more than one packet.
            if (Length <= 0 || e.ReceiveBytes < 0 || Length < e.ReceiveBytes || e.ReceiveBytes > e.ReceiveData.Length)
            {
                Debug.Log("[UNITY] NetworkGO.cs - OnReceive() invalid packet length : " + Length);
                _packet = null;
                _packetLength = 0;
                _done = true;
                return;
            }
            _packet = new byte[Length];
            Array.Copy(e.ReceiveData, 0, _packet, 0, e.ReceiveBytes);   // e.ReceiveData -> _packet, 0번 부터 ,
            _packetLength = e.ReceiveBytes; // Packet Length를 Buffer가 Get한 만큼
            if (Length != e.ReceiveBytes)
            {
				Debug.Log("[UNITY] NetworkGO.cs - OnReceive() Line.478 - return");
                _packetEnded = false;
                return;
            }
        }
        else
        {
            // The chunk must fit in the space that is left, _packet.Length minus _packetLength.
            if (_packet == null || e.ReceiveBytes < 0 || e.ReceiveBytes > e.ReceiveData.Length || e.ReceiveBytes > _packet.Length - _packetLength)
            {
                Debug.Log("[UNITY] NetworkGO.cs - OnReceive() invalid packet length");
                _packet = null;
                _packetLength = 0;
                _packetEnded = true;
                _done = true;
                return;
            }
            Array.Copy(e.ReceiveData, 0, _packet, _packetLength, e.ReceiveBytes);
            _packetLength += e.ReceiveBytes;
            if (_packetLength != _packet.Length)
            {
				Debug.Log("[UNITY] NetworkGO.cs - OnReceive() Line.492 - return");
                return;
            }
            _packetEnded = true;
        }

        short Command = GV_Packet.GetCommandFromHeader(_packet);
        sbyte Ack = GV_Packet.GetAckFromHeader(_packet);
        Debug.Log("Length = " + _packet.Length + " Command = " + Command.ToString("X") + " Ack = " + Ack);
        // Only an ack of 1 tells the listener; any other ack just sets _done, and the queue moves
        // on without a callback.
        if (Ack == 1)
        {
            switch (Command)
            {
            // Only this command is parsed; other successful replies still trigger the listener,
            // with no stored data.
            case 2569:
                GV_Packet.SCRequestGift GiftRes = new GV_Packet.SCRequestGift(_packet);
                _retGiftValue = GiftRes.gift_value;
                _retGiftIndex = GiftRes.gift_index;
                _retGiftAmount = GiftRes.gift_amount;
                break;
            }

            
            _executeResponse = _onResponse;
        }
        _done = true;
    }
	
    /// <summary>
    /// Errors from an older socket id are ignored. For the current socket, the partial packet and
    /// all queued steps are dropped.
    /// </summary>
    private void OnError(object sender, AsyncSocket.AsyncSocketErrorEventArgs e)
    {
        if (_currentSocket == e.ID)
        {
            _retMessage = "네트워크 에러";
            _packetEnded = true;
            _packet = null;
            _packetLength = 0;
            _executableQueue.Clear();
            _done = true;
        }
    }

    /// <summary>
    /// Resets every piece of connection state and empties the queue, so any steps still queued
    /// never run.
    /// </summary>
    private void OnClose(object sender, AsyncSocket.AsyncSocketConnectionEventArgs e)
    {
        _executableQueue.Clear();
        _done = true;
        _packetEnded = true;
        _packet = null;
        _packetLength = 0;
        _sock = null;
        _currentSocket = -1;
        System.GC.Collect();
    }

    /// <summary>
    /// Only SKT, KT and LGU have local texts; for Android and iOS, and for any other ack, the
    /// result is null. Example: LGU with -8 returns a local text and closes the socket, while SKT
    /// with -8 returns null and asks the server for its message on the open socket.
    /// </summary>
    public string GetErrorString(int ack)
    {
        string ErrString = null;
        switch (_vendor)
        {
            case Vendor.SKT:
                switch (ack)
                {
                    case -1:
                        ErrString = "현재 네트워크 접속이 원활하지 않습니다. 잠시 후 다시 이용 바랍니다. (-1)";
                        break;
                    case -2:
                        ErrString = "현재 네트워크 접속이 원활하지 않습니다. 잠시 후 다시 이용 바랍니다. (-2)";
                        break;
                    case -3:
                        ErrString = "요청하신 데이터가 없습니다.";
                        break;
                    case -6:
                        ErrString = "고객님은 월 구매한도로 인해 현재 사용이 불가하니, 다음달에 다시 이용하시기 바랍니다.";
                        break;
                    case -7:
                        ErrString = "고객님은 일 구매한도로 인해 현재 사용이 불가하니, 내일 다시 이용하시기 바랍니다.";
                        break;
                }
                break;
            case Vendor.KT:
                switch (ack)
                {
                    case -1:
                        ErrString = "현재 네트워크 접속이 원활하지 않습니다. 잠시 후 다시 이용 바랍니다. (-1)";
                        break;
                    case -2:
                        ErrString = "현재 네트워크 접속이 원활하지 않습니다. 잠시 후 다시 이용 바랍니다. (-2)";
                        break;
                    case -3:
                        ErrString = "요청하신 데이터가 없습니다.";
                        break;
                    case -6:
                        ErrString = "고객님은 월 구매한도로 인해 현재 사용이 불가하니, 다음달에 다시 이용하시기 바랍니다.";
                        break;
                    case -7:
                        ErrString = "고객님은 일 구매한도로 인해 현재 사용이 불가하니, 내일 다시 이용하시기 바랍니다.";
                        break;
                }
                break;
            case Vendor.LGU:
                switch (ack)
                {
                    case -1:
                        ErrString = "현재 네트워크 접속이 원활하지 않습니다. 잠시 후 다시 이용 바랍니다. (-1)";
                        break;
                    case -2:
                        ErrString = "현재 네트워크 접속이 원활하지 않습니다. 잠시 후 다시 이용 바랍니다. (-2)";
                        break;
                    case -3:
                        ErrString = "요청하신 데이터가 없습니다.";
                        break;
                    case -6:
                        ErrString = "고객님은 구매 한도로 인해 구매가 불가능합니다.";
                        break;
                    case -7:
                        ErrString = "고객님은 구매 한도로 인해 구매가 불가능합니다.";
                        break;
                    case -8:
                        ErrString = "LGT임직원은 사용이 불가함을 양해바랍니다.문의처 support@partner.example";
                        break;
                    case -9:
                        ErrString = "펌웨어 업그레이드 이후 사용하세요";
                        break;
                    case -10:
                        ErrString = "정보료 상한금액이 초과되었습니다. 고객센터 [휴대폰:114/일반전화:1588-0010]";
                        break;
                }
                break;
        }
        if (ErrString == null)
        {
            _sock.Send(EncodePacket(new GV_Packet.CSGetExceptionMessage(_gameID, ack).Packet));
        }
        else
        {
            _currentProcess = Process.Close;
            // Set to -1 before Close, so any error from this socket is ignored by OnError.
            _currentSocket = -1;
            _sock.Close();
        }
        return ErrString;
    }
	
	/// <summary>
	/// Only the KT vendor gets Base64-encoded packets; for every other vendor, the bytes are sent
	/// unchanged.
	/// </summary>
	public byte[] EncodePacket(byte[] packet)
	{
		if (_vendor == Vendor.KT)
		{
            return GV_Packet.EncodeBase64(packet);
		}
        return packet;
    }
}
