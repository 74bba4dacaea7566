/*
 * Runs the client side of a limited-time event over HTTP as a Unity singleton. Each Request method
 * fills a URL template, posts the encrypted uuid, and stores the pending WWW2 and its callback in
 * per-kind fields. Update polls those fields every frame; a finished reply is decoded from JSON,
 * copied into shared state (next attend time, attend counts, server clock offset, event code),
 * passed once to its callback, then disposed and cleared. Init must be called first and itself
 * sends the check request. A successful attend caches a receipt in PlayerPrefsX; while it exists
 * the public requests are refused and RequestEventReceipt resends it every five seconds until a
 * reply without a network error deletes it.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 限定イベントのサービスを管理します。利用方法は以下の通りです。
/// 
/// 1. 初期化を行います。それから'RequestEventCheck'を必ず実行し、受信結果に応じてフラグ表示を行います。 
///		eventService.Init();
/// 
/// 2. イベント履歴画面が開かれたら実行します。
///		eventService.RequestEventHistory(callback);	//cancelが必要
/// 
/// 3. イベント画面が開かれたら実行します。
///		eventService.RequestEventStatus(callback);	//cancelが必要
/// 
/// 4. ユーザーが'受け取る'ボタンを押したら実行します。
///		eventService.RequestEventAttend(callback);	//cancelが必要
/// 
/// 5. 'RequestEventAttend'メソッドを実行したら、正常に受け取ったかどうかは関係なく、定期的に以下を呼び出します。もし、正常に報酬が受け取られたら、データが格納され、次に'RequestEventReceipt'を実行した時に受付けられます。
///		eventService.RequestEventReceipt();
/// 
/// GUIスクリプトで実装方法を参考にしてください。
/// </summary>
public class EventService : MonoBehaviour
{
    #region シングルトン

    /// <summary>
    /// Set only by the first instance to reach Awake; later instances leave it unchanged.
    /// </summary>
    protected static EventService _instance;

	public static EventService instance
	        {
	        get{ return _instance;}
	        }

    private void Awake( )
        {
        if ( _instance == null)
            {
            _instance			= this;
			// Each template begins with '/', so prefixing the base address once turns it into a
			// full URL; only the instance that becomes the singleton gets prefixed templates.
			string ipaddress	= Constants.AttendAddress;
			
			_eventCheckURL		= ipaddress + _eventCheckURL;	//‘EventCheck?gameID={0}&gameVer={1}&clientVer={2}'
			_eventStatusURL		= ipaddress + _eventStatusURL;//'Event?locale={0}&gameVer={1}&gameid={2}&clientver={3}'		 

			_eventHistoryURL	= ipaddress + _eventHistoryURL;//'EventHistory?locale={0}&gameVer={1}&gameid={2}&clientver={3}&eventCode={4}'	
			_eventAttendURL		= ipaddress + _eventAttendURL;//'UserAttend?locale={0}&gameVer={1}&gameid={2}&attendIdx={3}&eventCode={4}'	
			_eventReceiptURL	= ipaddress + _eventReceiptURL;//'ItemRecvComplete?locale={0}&gameVer={1}&gameid={2}&attendIdx={3}&eventCode={4}'	
            }
        }
    #endregion

    /// <summary>
    /// One pending request per kind: a non-null field means a request is in flight, and the
    /// matching Update*Result method disposes it and sets it back to null when it is done.
    /// </summary>
    protected WWW2 _eventCheckWWW;
    protected WWW2 _eventStatusWWW;
    protected WWW2 _eventHistoryWWW;
    protected WWW2 _eventAttendWWW;
    protected WWW2 _eventReceiptWWW;
    
    /// <summary>
    /// Stored when a request starts, invoked at most once by the matching Update*Result, then
    /// cleared; a Cancel method clears it so the callback never fires.
    /// </summary>
    protected RequestEventCheckCallback _eventCheckCallback;
    protected RequestEventStatusCallback _eventStatusCallback;
    protected RequestEventHistoryCallback _eventHistoryCallback;
    protected RequestEventAttendCallback _eventAttendCallback;

	/// <summary>
	/// Set by Init; the Request methods log an error and return false, or return quietly for the
	/// receipt request, while it is false.
	/// </summary>
	protected bool _init;
	protected string _locale;
	protected string _gameVer;
	protected string _gameId;
	protected string _uuid;
	protected string _clientVer;
	/// <summary>
	/// Taken from the last status reply, so history and attend requests sent before any status
	/// reply carry an empty eventCode.
	/// </summary>
	protected string _eventCode = string.Empty;
	/// <summary>
	/// UTC tick count of the next allowed attend; 0 means unknown, which makes CanAttend and
	/// AvailableTest return false.
	/// </summary>
	protected long _nextAttendTime;
	/// <summary>
	/// Attend requests send _attendCount + 1 as attendIdx, and CanAttend refuses once _attendCount
	/// reaches _totalAttendCount.
	/// </summary>
	protected int _attendCount;
	protected int _totalAttendCount;
	/// <summary>
	/// Server clock minus local UTC clock, set from the history reply; it stays zero until then, so
	/// server time is taken to be the local UTC time.
	/// </summary>
	protected TimeSpan _serverTimeSpan;

	/// <summary>
	/// Placeholders are filled positionally by string.Format in the matching Request method.
	/// </summary>
	protected string _eventCheckURL		= "/EventCheck?gameID={0}&gameVer={1}&clientVer={2}";
	protected string _eventStatusURL	= "/Event?locale={0}&gameVer={1}&gameid={2}&clientver={3}";

	protected string _eventHistoryURL	= "/EventHistory?locale={0}&gameVer={1}&gameid={2}&clientver={3}&eventCode={4}";
	protected string _eventAttendURL	= "/UserAttend?locale={0}&gameVer={1}&gameid={2}&attendIdx={3}&eventCode={4}";
	protected string _eventReceiptURL	= "/ItemRecvComplete?locale={0}&gameVer={1}&gameid={2}&attendIdx={3}&eventCode={4}";
	/// <summary>
	/// When true, each request URL and each reply's text or error is written to the Unity log.
	/// </summary>
	public bool _debugMode = false;

	protected AESCipher _aesCipher;

    #region 公開メソッド
	/// <summary>
	/// サービスを初期化します。
	/// </summary>
	/// <param name='locale'>
	/// 利用しているロケール情報です。
	/// </param>
	/// <param name='gameVer'>
	/// ゲームバージョンです。
	/// </param>
	/// <param name='gameId'>
	/// ゲームIDです。
	/// </param>
	/// <param name='uuid'>
	/// UUIDです。
	/// </param>
	/// <param name='clientVer'>
	/// クライアントバージョンです。
	/// </param>
	public void Init(string locale, string gameVer, string gameId, string uuid, string clientVer)
	                {
		// Calling Init again overwrites these values and sends another check request.
		_init		= true;
		_locale		= locale;
		_gameVer	= gameVer;
		_gameId		= gameId;

		// In the Windows editor the machine name replaces the supplied uuid.
		if( Application.platform == RuntimePlatform.WindowsEditor){
						_uuid	= System.Environment.MachineName;
		} else {
						_uuid	= uuid;
		}

		_clientVer	= clientVer;
		
		// Cipher used to encrypt the uuid that forms the POST body of every request.
		_aesCipher = new AESCipher( "YOUR_AES_KEY", "YOUR_AES_IV" );

		RequestEventCheck();
	            }
	
	//ユーザーが今現在サーバーから表示するようにされているか。
	protected bool _isAvailable = false;
	/// <summary>
	/// Written by parseAvailable from the check reply; false after a failed check.
	/// </summary>
	public bool IsAvailable
	{
		get{ return _isAvailable; }
		set{ _isAvailable = value; }
	}

	protected DateTime _realTime; 
	protected float time_offset = 0f;
	/// <summary>
	/// Callback for the check request; on error it clears IsAvailable and keeps the earlier times.
	/// On success it records realtimeSinceStartup beside the network time so RealTime can advance
	/// that time locally.
	/// </summary>
	public void parseAvailable( EventCheckResult result, string wwwError ){
		if ( wwwError != null) {
			IsAvailable = false;
			return;
		}

		time_offset = Time.realtimeSinceStartup;
		_realTime = result.NetworkTime;
		_nextAttendTime = result.NextAttendTime;
		IsAvailable = result.IsAvailable;
	}

	//現在時刻。ネット基準だが、リアルタイムから推定して返す。
	public DateTime RealTime{
		get{ 
			if( IsAvailable ){
				// Example: network time 12:00:00 received at realtime 100 s gives 12:00:30 when
				// read at realtime 130 s; when IsAvailable is false the device UTC clock is used.
				return _realTime.AddSeconds( Time.realtimeSinceStartup - time_offset ); 
			} else {
				return DateTime.UtcNow;
			}
		}
	}

	/// <summary>
	/// アプリケーション起動時に利用可能かどうか是非のステータスを取得し、フラグ戦を表示するために利用します。
	/// </summary>
	public bool RequestEventCheck() 
	{
		if (!_init) {
			Debug.LogError ("Must call after 'Init' function.");
			return false;
		}

		// A cached receipt blocks the check until RequestEventReceipt has had it confirmed; the
		// same guard appears in the other public requests.
		if (PlayerPrefsX.HasKey(_receiptPlayerPrefsKey) ) {
			return false;
		}

		// The check reply always goes to parseAvailable rather than to a caller's callback.
		_eventCheckCallback= new RequestEventCheckCallback( parseAvailable );

		string url	= string.Format (_eventCheckURL, _gameId, _gameVer, _clientVer );	
		// The uuid is encrypted, then its UTF-8 bytes become the POST body; the other requests
		// build their body the same way.
		string postVar = _aesCipher.Encrypt( _uuid );
		byte[] bPostVar = System.Text.Encoding.UTF8.GetBytes( postVar );

		if (_debugMode) {
			Debug.Log ("[Request Start] url=" + url);
		}

		// UpdateEventCheckResult picks the reply up from this field once isDone is true.
		_eventCheckWWW = new WWW2(url, bPostVar);
		return true;
	}


	/// <summary>
	/// イベトのステータスをサーバから取得します。
	/// </summary>
	/// <param name='callback'>
	/// レスポンスを受け取るコールバック。
	/// </param>
	public bool RequestEventStatus(RequestEventStatusCallback callback) 
		{
		if (!_init) {
			Debug.LogError ("Must call after 'Init' function.");
			return false;
		}

		if (PlayerPrefsX.HasKey(_receiptPlayerPrefsKey) ) {
			return false;
		}

		// The status reply's eventCode is stored in _eventCode before this callback runs, for
		// later history and attend requests.
		_eventStatusCallback = callback;

		string url	= string.Format (_eventStatusURL, _locale, _gameVer, _gameId, _clientVer);		

		string postVar = _aesCipher.Encrypt( _uuid );
		byte[] bPostVar = System.Text.Encoding.UTF8.GetBytes( postVar );

		if (_debugMode) {
			Debug.Log ("[Request Start] url=" + url);
		}

		_eventStatusWWW	= new WWW2(url, bPostVar );		

		return true;
	}

	/// <summary>
	/// 'RequestEventStatus'メソッドのリクエストをキャンセルします。
	/// </summary>
	public void CancelRequestEventStatus() 
		{
		// Disposing and nulling the field makes UpdateEventStatusResult see no pending request, so
		// the cleared callback is never reached.
		if (_eventStatusWWW != null) {
			_eventStatusWWW.Dispose();
			_eventStatusWWW = null;
		}

		_eventStatusCallback = null;
		}


	/// <summary>
	/// イベント履歴情報をサーバから取得します。
	/// </summary>
	/// <param name='callback'>
	/// レスポンスを受け取るコールバック。
	/// </param>
	public bool RequestEventHistory(RequestEventHistoryCallback callback) 
		{
		if (!_init) {
			Debug.LogError ("Must call after 'Init' function.");
			return false;
		}

		if (PlayerPrefsX.HasKey(_receiptPlayerPrefsKey) ) {
			return false;
		}

		_eventHistoryCallback = callback;

		// _eventCode comes from the last status reply, so a status request should finish before
		// this one.
		string url	= string.Format (_eventHistoryURL, _locale, _gameVer, _gameId, _clientVer, _eventCode);		

		string postVar = _aesCipher.Encrypt( _uuid );
		byte[] bPostVar = System.Text.Encoding.UTF8.GetBytes( postVar );

		if (_debugMode) {
			Debug.Log ("[Request Start] url=" + url);
		}

		_eventHistoryWWW = new WWW2(url, bPostVar);

		return true;
	}

	/// <summary>
	/// 'RequestEventHistory'メソッドのリクエストをキャンセルします。
	/// </summary>
	public void CancelRequestEventHistory() 
	{
		if (_eventHistoryWWW != null) {
			_eventHistoryWWW.Dispose();
			_eventHistoryWWW = null;
		}

		_eventHistoryCallback = null;
	}


	/// <summary>
	/// ユーザーが履歴画面で'受け取る'ボタンをクリックしたタイミングでサーバに送信するリクエストです。
	/// </summary>
	/// <param name='callback'>
	/// レスポンスを受け取るコールバック。
	/// </param>
	public bool RequestEventAttend(RequestEventAttendCallback callback) 
	{
		if (!_init) {
			Debug.LogError ("Must call after 'Init' function.");
			return false;
		}

		if (PlayerPrefsX.HasKey(_receiptPlayerPrefsKey) ) {
			return false;
		}


		_eventAttendCallback = callback;
		
		// attendIdx is the next attendance number: after 2 recorded attendances it sends 3.
		string url	= string.Format (_eventAttendURL, _locale, _gameVer, _gameId, _attendCount + 1, _eventCode );


		string postVar = _aesCipher.Encrypt( _uuid );
		byte[] bPostVar = System.Text.Encoding.UTF8.GetBytes( postVar );

		if (_debugMode) {
			Debug.Log ("[Request Start] url=" + url);
		}

		_eventAttendWWW = new WWW2(url, bPostVar);

		if (_debugMode) {
			Debug.Log ("[Request Start] url=" + url);
		}
		return true;

	}

	/// <summary>
	/// 'RequestEventAttend'メソッドのリクエストをキャンセルします。
	/// </summary>
	public void CancelRequestEventAttend() 
		{
		// Clears both the pending request and its callback so no reply is delivered.
		if (_eventAttendWWW != null) {
			_eventAttendWWW.Dispose();
			_eventAttendWWW = null;
		}

		_eventAttendCallback = null;
		}


	/// <summary>
	/// 限定イベント報酬受け取りの確認リクエストです。
	/// </summary>
	private void RequestEventReceipt() 
	{
		// Runs on the five-second timer from Start and after each attend reply; it returns without
		// sending while uninitialized, while a receipt request is pending, or when no receipt is
		// cached.
		if (!_init) {
			return;
		}

		if (_eventReceiptWWW != null) return;

		if (!PlayerPrefsX.HasKey (_receiptPlayerPrefsKey)) {
						return;
		}

		string cache = PlayerPrefsX.GetString (_receiptPlayerPrefsKey);
		// The cache holds "count,eventCode" as written by UpdateEventAttendResult: "3,E1" sends
		// attendIdx 3 and eventCode E1.
		string[] datas = cache.Split (new char[] { ',' });
		string url = string.Format (_eventReceiptURL, _locale, _gameVer, _gameId, datas [0], datas [1]);

		string postVar = _aesCipher.Encrypt( _uuid );
		byte[] bPostVar = System.Text.Encoding.UTF8.GetBytes( postVar );

		
		if (_debugMode) {
			Debug.Log ("[Request Start] url=" + url);
		}
		
		_eventReceiptWWW = new WWW2 (url, bPostVar);

		if (_debugMode) {
			Debug.Log ("[Request Start] url=" + url);
		}
	}
	
	/// <summary>
	/// 現在ログイン報酬を受け取れるかどうかを調べます。
	/// </summary>
	/// <returns>
	/// 可能かどうか。
	/// </returns>
	public bool CanAttend() 
		{
		// Same test as the overload, with the remaining time discarded.
		TimeSpan remainingTime;
		return CanAttend(out remainingTime);
		}

	/// <summary>
	/// Like CanAttend but ignores the attend counts, so it can be true even after every attendance
	/// is used.
	/// </summary>
	public bool AvailableTest(){
		if (_nextAttendTime == 0) {
			return false;
		}
		
		// The stored value is read as UTC ticks and compared with local UTC shifted by the server
		// offset.
		DateTime nextTime = new DateTime(_nextAttendTime, DateTimeKind.Utc);
		DateTime serverTime = DateTime.UtcNow + _serverTimeSpan;
		
		return nextTime <= serverTime;
	}
	/// <summary>
	/// 現在ログイン報酬を受け取れるかどうかを調べます。
	/// </summary>
	/// <param name='remainingTime'>
	/// 次の受け取り開始時間までの残り時間。
	/// </param>
	/// <returns>
	/// 可能かどうか。
	/// </returns>
	public bool CanAttend(out TimeSpan remainingTime) 
		{
		// Unknown next time: reports zero remaining time and false.
		if (_nextAttendTime == 0) {
			remainingTime = new TimeSpan();
			return false;
		}
		
		// Every attendance is used up, so nothing remains to wait for.
		if (_totalAttendCount <= _attendCount) {
			remainingTime = new TimeSpan();
			return false;
		}

		DateTime nextTime = new DateTime(_nextAttendTime, DateTimeKind.Utc);
		DateTime serverTime = DateTime.UtcNow + _serverTimeSpan;
		// Negative once the time has passed. Example: next time 12:00 and server time 11:45 give
		// 15 minutes and false.
		remainingTime = nextTime - serverTime;
		
		return nextTime <= serverTime;
		}
    #endregion

#region unity hooks

    // Use this for initialization
	void Start ()
		{
		// Calls RequestEventReceipt by name, first after 5 s and then every 5 s.
		InvokeRepeating("RequestEventReceipt", 5f, 5f);
		}
	
	// Update is called once per frame
	void Update( )
		{
		// Each handler returns at once unless its own request has finished, so a frame can
		// complete several requests in any combination.
		UpdateEventStatusResult( );
		UpdateEventHistoryResult( );
		UpdateEventAttendResult( );
		UpdateEventReceiptResult( );

		UpdateEventCheckResult();
		}

#endregion
	
	// The error handed to a callback for a reply that is no JSON object.
	protected const string InvalidReply = "Invalid response.";

	/// <summary>
	/// The reply's JSON object; null after a network error or for a reply that is no JSON object.
	/// </summary>
	protected static Hashtable DecodeReply( WWW2 www )
	{
		return www.error == null ? MiniJSON.jsonDecode (www.text) as Hashtable : null;
	}

	/// <summary>
	/// Only the network error matters here; any reply that arrives deletes the cached receipt
	/// whatever its content.
	/// </summary>
	protected void UpdateEventReceiptResult( )
		{
		if (_eventReceiptWWW == null )
			return;
		
		if(_eventReceiptWWW.isDone == false)
			return;

		if( _debugMode){

			if( _eventReceiptWWW.error != null){
				Debug.Log("[Request Complete] _eventReceiptWWW.error="	+ _eventReceiptWWW.error );
			} else {
				Debug.Log("[Request Complete] _eventReceiptWWW.text="	+ _eventReceiptWWW.text );
			}
		}

		if (_eventReceiptWWW.error == null) {
			Hashtable jsonObject = MiniJSON.jsonDecode (_eventReceiptWWW.text) as Hashtable;

			if (jsonObject != null && jsonObject["resultCode"] is double) {
				EventServiceConsts.EventReceiptResultCode resultCode = (EventServiceConsts.EventReceiptResultCode)(int)(double)jsonObject["resultCode"];
			}
			
			// Deleting the key unblocks the public requests; after a network error the key stays
			// and the next timer tick resends it.
			PlayerPrefsX.DeleteKey (_receiptPlayerPrefsKey);
		}
		
		// Clearing the field lets RequestEventReceipt send again, since it skips while one is
		// pending.
		if( _eventReceiptWWW != null ){
			_eventReceiptWWW.Dispose();
			_eventReceiptWWW = null;
		}
	}


	protected void UpdateEventAttendResult( )
		{
		if (_eventAttendWWW == null )
			return;

		if(_eventAttendWWW.isDone == false)
			return;
		
		if( _debugMode){
			
			if( _eventAttendWWW.error != null){
				Debug.Log("[Request Complete] _eventAttendWWW.error="	+ _eventAttendWWW.error );
			} else {
				Debug.Log("[Request Complete] _eventAttendWWW.text="	+ _eventAttendWWW.text );
			}
		}

		// Set by the callback, which decides whether the reply's item is accepted and whether a
		// receipt gets cached.
		bool validItemCode;
		Hashtable jsonObject = DecodeReply (_eventAttendWWW);
		if (jsonObject == null) {
			// A network error or a non-object reply gives the callback a null result and a
			// non-null error, InvalidReply when the network reported none.
			_eventAttendCallback(null, _eventAttendWWW.error ?? InvalidReply, out validItemCode);
		} else {
			
			EventAttendResult result = new EventAttendResult(jsonObject);
			
			// State is updated before the callback so CanAttend called from it sees the new time
			// and count.
			_nextAttendTime = result._nextAttendTime;
			_attendCount = result._userAttendCount;
			
			_eventAttendCallback(result, null, out validItemCode);
			
			// Only a SUCCESS reply accepted by the callback caches the receipt: userAttendCount 3
			// and eventCode E1 are stored as "3,E1".
			if (result._resultCode == EventServiceConsts.EventAttendResultCode.SUCCESS && validItemCode) {
				PlayerPrefsX.SetString(_receiptPlayerPrefsKey, string.Format("{0},{1}", result._userAttendCount, result._eventCode));
			}
		}

		if( _eventAttendWWW != null ){
			_eventAttendWWW.Dispose();
			_eventAttendWWW = null;
		}
		_eventAttendCallback	= null;

		
		// Tries to confirm the new receipt at once instead of waiting for the next timer tick.
		RequestEventReceipt();

		
		}

	protected void UpdateEventHistoryResult( )
		{
		if (_eventHistoryWWW == null )
			return;
		
		if(_eventHistoryWWW.isDone == false)
			return;
		
		if( _debugMode){
			
			if( _eventHistoryWWW.error != null){
				Debug.Log("[Request Complete] _eventHistoryWWW.error="	+ _eventHistoryWWW.error );
			} else {
				Debug.Log("[Request Complete] _eventHistoryWWW.text="	+ _eventHistoryWWW.text );
			}
		}

		Hashtable jsonObject = DecodeReply (_eventHistoryWWW);
		if (jsonObject == null) {
			_eventHistoryCallback(null, _eventHistoryWWW.error ?? InvalidReply);
		} else {
			
			EventHistoryResult result = new EventHistoryResult(jsonObject);

			_nextAttendTime = result._nextTime;
			// Example: nowTime 12:00:10 server time against local 12:00:00 UTC gives +10 s, which
			// CanAttend adds to the local clock.
			_serverTimeSpan = new DateTime(result._nowTime, DateTimeKind.Utc) - DateTime.UtcNow;
			_attendCount = result._userAttendCount;
			// Together with _attendCount this sets the limit CanAttend checks.
			_totalAttendCount = result._totalAttendCount;
			
			_eventHistoryCallback(result, null);
		}

		if( _eventHistoryWWW != null ){
			_eventHistoryWWW.Dispose();
			_eventHistoryWWW = null;
		}
		_eventHistoryCallback = null;

		
		}

	protected void UpdateEventStatusResult( )
		{
		if (_eventStatusWWW == null )
			return;
		
		if(_eventStatusWWW.isDone == false)
			return;
		
		if( _debugMode){
			
			if( _eventStatusWWW.error != null){
				Debug.Log("[Request Complete] _eventStatusWWW.error="	+ _eventStatusWWW.error );
			} else {
				Debug.Log("[Request Complete] _eventStatusWWW.text="	+ _eventStatusWWW.text );
			}
		}

		Hashtable jsonObject = DecodeReply (_eventStatusWWW);
		if (jsonObject == null) {
			_eventStatusCallback(null, _eventStatusWWW.error ?? InvalidReply);
		} else {
			
			EventStatusResult result = new EventStatusResult(jsonObject);
			
			// Stored before the callback so a history or attend request sent from it uses the new
			// code.
			_eventCode	= result.eventCode;
			
			_eventStatusCallback(result, null);
		}

		if( _eventStatusWWW != null ){
			_eventStatusWWW.Dispose();
			_eventStatusWWW = null;
		}
		_eventStatusCallback = null;

		}


	protected void UpdateEventCheckResult( )
	{
		if( _eventCheckWWW == null )
			return;
		
		if( _eventCheckWWW.isDone == false )
			return;
		
		if( _debugMode){
			
			if( _eventCheckWWW.error != null){
				Debug.Log("[Request Complete] _eventStatusWWW.error="	+ _eventCheckWWW.error );
			} else {
				Debug.Log("[Request Complete] _eventStatusWWW.text="	+ _eventCheckWWW.text );
			}
		}
		
		Hashtable jsonObject = DecodeReply (_eventCheckWWW);
		if (jsonObject == null) {
			_eventCheckCallback(null, _eventCheckWWW.error ?? InvalidReply);
		} else {
			
			EventCheckResult result = new EventCheckResult( jsonObject );
			
			// The check callback is always parseAvailable, which then sets IsAvailable, RealTime's
			// base and _nextAttendTime.
			_eventCheckCallback(result, null);
		}
		
		if( _eventCheckWWW != null ){
			_eventCheckWWW.Dispose();
			_eventCheckWWW = null;
		}
		_eventCheckCallback = null;
		
	}


	public delegate void RequestEventCheckCallback(EventCheckResult result, string wwwError);
	/// <summary>
	/// Parsed check reply, read with capitalized keys; a null table or missing keys leave fields at
	/// their defaults (zero time, next time 0, not available).
	/// </summary>
	public class EventCheckResult
	{
		protected readonly EventServiceConsts.EventCheckResultCode	_resultCode;
		protected readonly DateTime									_currentTime;
		protected readonly long										_nextAttendTime;
		protected readonly bool										_available;


		public EventCheckResult(Hashtable jsonObject)
		{
			if (jsonObject == null) return;
			
			if (jsonObject.ContainsKey("ResultCode")) {
				// MiniJSON decodes every JSON number as double, hence the double cast before the
				// narrower one.
				_resultCode	= (EventServiceConsts.EventCheckResultCode)(int)(double)jsonObject["ResultCode"];
			} else {
				_resultCode	= EventServiceConsts.EventCheckResultCode.ERROR_UNKNOWN;
			}
			
			if (jsonObject.ContainsKey("CurrentTime")) {
				long value	= (long)(double)jsonObject["CurrentTime"];
				// CurrentTime is read as a tick count; the resulting DateTime has an unspecified
				// kind.
				_currentTime= new DateTime(value);
			}
			
			if (jsonObject.ContainsKey("NextAttendTime")) {
				_nextAttendTime = (long)(double)jsonObject["NextAttendTime"];
			}
			
			if (jsonObject.ContainsKey("Available")) {
				// Works for a JSON boolean or a true/false string in any letter case; any other
				// non-empty text makes bool.Parse throw.
				string v = jsonObject["Available"].ToString();
				if( !string.IsNullOrEmpty( v ) ){
					_available = bool.Parse( v );
				} else {
					_available = false;
				}
			}

		}

		/// <summary>
		/// Debug text listing the four parsed fields.
		/// </summary>
		public string ToString(){
			return string.Format("_resultCode[{0}], _currentTime[{1}], _nextAttendTime[{2}], _available[{3}]",
			                     _resultCode, _currentTime, _nextAttendTime, _available);
		}



		/// <summary>
		/// 結果コードです。
		/// </summary>
		public EventServiceConsts.EventCheckResultCode resultCode
		{
			get{ return _resultCode; }
		}

		/// <summary>
		/// イベント開催ボタンで表示するかどうかを表します。trueで表示するON。falseは非表示。
		/// </summary>
		public bool IsAvailable
		{
			get{ return _available; }
		}

		/// <summary>
		/// 現在時刻です。
		/// </summary>
		public DateTime NetworkTime
		{
			get{ return _currentTime; }
		}
		/// <summary>
		/// 次のログインボーナスの受け取り時間です。
		/// </summary>
		public long NextAttendTime
		{
			get{ return _nextAttendTime; }
		}
	}

	public delegate void RequestEventStatusCallback(EventStatusResult result, string wwwError);
	/// <summary>
	/// Parsed status reply with lowercase keys; missing keys leave null strings and an
	/// ERROR_UNKNOWN code.
	/// </summary>
	public class EventStatusResult
	{
		protected readonly EventServiceConsts.EventStatusResultCode	_resultCode;
		protected readonly string									_eventMsg;
		protected readonly string									_eventCode;

		public EventStatusResult(Hashtable jsonObject)
		{
			if (jsonObject.ContainsKey("resultCode")) {
				_resultCode	= (EventServiceConsts.EventStatusResultCode)(int)(double)jsonObject["resultCode"];
			} else {
				_resultCode	= EventServiceConsts.EventStatusResultCode.ERROR_UNKNOWN;
			}

			if (jsonObject.ContainsKey("eventMsg")) {
				_eventMsg = jsonObject["eventMsg"].ToString();
				if( !string.IsNullOrEmpty( _eventMsg )){
					// The server marks line breaks as #NL#; each one becomes a newline.
					_eventMsg = _eventMsg.Replace("#NL#", "\n");
				}
			}

			if (jsonObject.ContainsKey("eventCode")) {
				_eventCode	= jsonObject["eventCode"].ToString();
			}

		}

		/// <summary>
		/// 結果コードです。
		/// </summary>
		public EventServiceConsts.EventStatusResultCode resultCode
		{
			get{ return _resultCode; }
		}

		/// <summary>
		/// HTML文字列です。
		/// </summary>
		public string eventMsg
		{
			get{ return _eventMsg; }
		}

		/// <summary>
		/// イベントを識別するコードです。
		/// </summary>
		public string eventCode
		{
			get{ return _eventCode; }
		}
	}

	
	public delegate void RequestEventHistoryCallback(EventHistoryResult result, string wwwError);
	/// <summary>
	/// Parsed history reply; missing keys leave zero ticks and counts, and _itemList stays null
	/// unless itemList is present.
	/// </summary>
	public class EventHistoryResult
	{
		public readonly EventServiceConsts.EventHistoryResultCode		_resultCode;
		public readonly string											_eventTitle;
		public readonly long											_startTime;
		public readonly long											_endTime;
		public readonly Dictionary<int, string>							_itemList;
		public readonly long											_nextTime;
		public readonly int												_userAttendCount;
		public readonly int												_totalAttendCount;
		public readonly long											_nowTime;

		public EventHistoryResult(Hashtable jsonObject)
		{
			if (jsonObject.ContainsKey("resultCode")) {
				_resultCode	= (EventServiceConsts.EventHistoryResultCode)(int)(double)jsonObject["resultCode"];
			} else {
				_resultCode	= EventServiceConsts.EventHistoryResultCode.ERROR_UNKNOWN;
			}

			if (jsonObject.ContainsKey("eventTitle")) {
				_eventTitle	= jsonObject["eventTitle"].ToString();
			}

			if (jsonObject.ContainsKey("startTime") && jsonObject.ContainsKey("endTime")) {
				_startTime	= (long)(double)jsonObject["startTime"];
				_endTime	= (long)(double)jsonObject["endTime"];
			}

			if (jsonObject.ContainsKey("itemList")) {
				_itemList = new Dictionary<int, string>();
				ArrayList values	= (ArrayList)jsonObject["itemList"];
				// Each itemList element must be an object; entries lacking slotIndex or itemCode
				// are skipped.
				foreach (object value in values) {
					Hashtable innerValue = (Hashtable)value;
					if (!innerValue.ContainsKey("slotIndex") || !innerValue.ContainsKey("itemCode")) {
						continue;
					}

					int slotIndex;
					// A slot of 2 decodes to 2.0, prints as "2" and parses to 2; text that fails
					// to parse gives 0. A repeated slot index makes Add throw.
					int.TryParse(innerValue["slotIndex"].ToString(), out slotIndex);
					string itemCode = innerValue["itemCode"].ToString();
					_itemList.Add(slotIndex, itemCode);
				}
			}

			if (jsonObject.ContainsKey("nextTime")) {
				_nextTime	= (long)(double)jsonObject["nextTime"];
			}

			if (jsonObject.ContainsKey("userAttendCount")) {
				_userAttendCount	= (int)(double)jsonObject["userAttendCount"];
			}

			if (jsonObject.ContainsKey("totalAttendCount")) {
				_totalAttendCount	= (int)(double)jsonObject["totalAttendCount"];
			}

			if (jsonObject.ContainsKey("nowTime")) {
				_nowTime	= (long)(double)jsonObject["nowTime"];
			}
		}

		public string ToString(){
			// Shows each tick field as a DateTime for debugging.
			return string.Format("_startTime[{0}], _endTime[{1}], _nextTime[{2}], _nowTime[{3}]",
			                     new DateTime(_startTime), new DateTime(_endTime) , new DateTime(_nextTime), new DateTime(_nowTime));
		}
	}
	
	/// <summary>
	/// The callback must assign validItemCode; UpdateEventAttendResult uses it to decide whether to
	/// cache a receipt.
	/// </summary>
	public delegate void RequestEventAttendCallback(EventAttendResult result, string wwwError, out bool validItemCode);
	/// <summary>
	/// Parsed attend reply; missing keys leave zero counts and times, null strings and
	/// ERROR_UNKNOWN.
	/// </summary>
	public class EventAttendResult
	{
		public readonly EventServiceConsts.EventAttendResultCode		_resultCode;
		public readonly int												_userAttendCount;
		public readonly long											_nextAttendTime;
		public readonly string											_itemCode;
		public readonly string											_eventCode;

		public EventAttendResult(Hashtable jsonObject)
		{
			if (jsonObject.ContainsKey("resultCode")) {
				_resultCode	= (EventServiceConsts.EventAttendResultCode)(int)(double)jsonObject["resultCode"];
			} else {
				_resultCode	= EventServiceConsts.EventAttendResultCode.ERROR_UNKNOWN;
			}
			
			if (jsonObject.ContainsKey("userAttendCount")) {
				_userAttendCount	= (int)(double)jsonObject["userAttendCount"];
			}
			
			if (jsonObject.ContainsKey("nextAttendTime")) {
				_nextAttendTime	= (long)(double)jsonObject["nextAttendTime"];
			}

			if (jsonObject.ContainsKey("itemCode")) {
				_itemCode = jsonObject["itemCode"].ToString();
			}
			
			if (jsonObject.ContainsKey("eventCode")) {
				_eventCode	= jsonObject["eventCode"].ToString();
			}
		}
	}

	
	/// <summary>
	/// PlayerPrefsX key of the cached receipt; its presence blocks the public requests and drives
	/// RequestEventReceipt.
	/// </summary>
	protected readonly string _receiptPlayerPrefsKey 
		= "ES_RECEIPT_CACHE";
}
