/*
 * Singleton MonoBehaviour that connects the game to native ad, banner, push and purchase bindings
 * and to server-delivered gifts. Settings come from Setting.instance, and some are cached in
 * nullable statics on first read. Start runs Init once and subscribes to purchase, resume, CPI
 * reward and connect events, and OnDisable removes those subscriptions. Server gifts are queued in
 * SaveData and paid out one popup at a time through CheckGiftItem and its OK callback. CPI rewards
 * are credited at once, stored under numbered PlayerPrefsX keys, and shown one popup at a time by
 * onCPIRewardShow and onCPIRewardClose.
 */
using UnityEngine;
using System.Collections;


public class RalratiaHelper : MonoBehaviour
{
public GameObject 	_ListenerAndroid;
/// <summary>
/// Set by the first Awake and read by every static member through instance and isAvailable.
/// </summary>
protected static RalratiaHelper 	_instance		= null;
protected	bool	m_started = false;

/// <summary>
/// Read from settings on first access and cached in _brirarenPort for the rest of the run.
/// </summary>
public	static	int	brirarenPort
{
	get {
		if ( !_brirarenPort.HasValue )
			_brirarenPort = Setting.instance.GetIntValue( "/setting/ralratia/briraren_port" );
		
		return _brirarenPort.Value;
	}
}
/// <summary>
/// The three banner addresses are not cached, so each access reads Setting again.
/// </summary>
public static	int	GV_BOTTOM_BANNER_ADDRESS
{
	get {
		return Setting.instance.GetIntValue( "/setting/ralratia/BOTTOM_BANNER_ADDRESS" );
	}
}
public static	int	GV_EVENT_BANNER_ADDRESS
{
	get {
		return Setting.instance.GetIntValue( "/setting/ralratia/EVENT_BANNER_ADDRESS" );
	}
}

public static	int	GV_PROMOTION_BANNER_ADDRESS
{
	get {
		return Setting.instance.GetIntValue( "/setting/ralratia/PROMOTION_BANNER_ADDRESS" );
	}
}
public	static	string	brirarenAddress
{
	get {
		// An empty result counts as unset too, so the setting is read again on the next access.
		if ( string.IsNullOrEmpty(_brirarenAddress) )
			_brirarenAddress = Setting.instance.GetStringValue( "/setting/ralratia/briraren_server" );
		return _brirarenAddress;
	}
}
protected	static	string	_brirarenAddress = null;
protected	static	int?	_brirarenPort = null;
protected	static	int?	_isTestServer = null;

public static	bool	isTestServer
{
	get {
		if ( !_isTestServer.HasValue )
			_isTestServer = Setting.instance.GetIntValue( "/setting/ralratia/is_test_server" );
		// Any nonzero setting value counts as a test server.
		return _isTestServer.Value != 0;
	}
}

public static	bool	useSponsorpay
{
	get {
		if ( !_useSponsorpay.HasValue )
			_useSponsorpay = Setting.instance.GetBoolValue( "/setting/sponsorpay/enabled" );
		return _useSponsorpay.Value;
	}
}

protected static	bool?	_useSponsorpay	= null;

public static	bool	useVungle
{
	get {
		if ( !_useVungle.HasValue )
			_useVungle = Setting.instance.GetBoolValue( "/setting/vungle/enabled" );
		return _useVungle.Value;
	}
}

protected static	bool?	_useVungle	= null;


/// <summary>
/// Indexed by (int)LocalPushIDType, so DAILY uses the first entry and EVENTLEAGUE the second; a new
/// enum member needs a new entry here.
/// </summary>
protected static		int[]	PUSH_ID = new int[] {12341, 12342};
public	GameObject	_Cash_IconPrefab;


public enum LocalPushIDType
{
	DAILY = 0,
	EVENTLEAGUE,
}

/// <summary>
/// The values match the gift ids handled in OnGiftCheck and OnCheckGiftItemSuccessful: 1 is gold, 2
/// is cash.
/// </summary>
protected enum eItemIndex
{
	Invalid	= 0 , 
	Gold = 1,
	Cash 
}


public static bool getOfferwallEnabled( )
{
	return RalratiaADBinding.getOfferwallEnabled( );
}

public static bool isAvailable
{
	get {
		// The static wrappers below check this so they skip native calls when no helper exists in
		// the scene.
		return (null != instance);
	}
}
void Awake( )
{
	// The first instance survives scene loads; any later copy destroys its own GameObject, so only
	// one helper subscribes to events.
	if ( null == instance )
	{
		_instance	= this;
		DontDestroyOnLoad( this );
	}
	else
	{
		Destroy( gameObject );
	}
}
public static RalratiaHelper instance
{
	get { return _instance; }
}

public GameObject listenerAndroid
{
	get { return _ListenerAndroid; }
}

void Start( )
{
	// The flag keeps Init and the subscriptions from running twice on the same component.
	if ( m_started )
		return;
	Init( );	
	m_started	= true;

	PurchaseManager.sPurchaseSuccessful += OnInAppPurchaseSuccessful;
	
	RalratiaADListener.sApplicationResume += OnApplicationResume;
	RalratiaADListener.CPISuccess += onGetGift;
	
	TapjoyPlugin.connectCallSucceeded += HandleTapjoyConnectSuccess;
  	TapjoyPlugin.connectCallFailed += HandleTapjoyConnectFailed;
}

void OnDisable()
{
      TapjoyPlugin.connectCallSucceeded -= HandleTapjoyConnectSuccess;
      TapjoyPlugin.connectCallFailed -= HandleTapjoyConnectFailed;
      
      PurchaseManager.sPurchaseSuccessful -= OnInAppPurchaseSuccessful;
	
	RalratiaADListener.sApplicationResume -= OnApplicationResume;
	RalratiaADListener.CPISuccess -= onGetGift;	
}

public void HandleTapjoyConnectSuccess()
{
	
}
  
public void HandleTapjoyConnectFailed()
{
	
}
  
/// <summary>
/// Each resume asks the native side for gifts again, through the static wrapper that checks
/// isAvailable.
/// </summary>
void OnApplicationResume( )
{
	requestRalratiaGift( );
}
void ShowNewsBannerOnStart( )
{
	ShowNewsBanner( true );
}

/// <summary>
/// Shows or hides the promotion banner, the bottom banner and the live view together.
/// </summary>
public static void ShowNewsBanner(bool show)
{
	showPromotionBanner( show );
	showBottomBanner( show );
	
	RalratiaADBinding.showRalratiaLive( show );
}

public	static	void	showPrivatePollicy( )
{
	RalratiaADBinding.showPrivatePolicy( );
}

void Init( ) 
{
	InitVungle( );
	
	// Registers _ListenerAndroid as the target that the native binding calls back.
	RalratiaADBinding.setUnityListerner( listenerAndroid );
	
	RequestSponsorpay( );
	
	CheckRalratiaGift( );
	
	Vector2	xy = GetLivePos( );
	InitRalratiaLive( xy.x, xy.y, "Icon" );	
	
	// Invoked by name, so renaming ShowNewsBannerOnStart would break this delayed call without a
	// compile error.
	Invoke( "ShowNewsBannerOnStart", 1.0f );
}


public	static	void	InitPurchase( )
{
	RalratiaADBinding.InitPurchase( );
}

void CheckRalratiaGift( ) {
	// The listener is set before the request so the CheckGift step reaches RalratiaGiftListener.
	NetworkGO.instance.SetActionListener( RalratiaGiftListener );
	NetworkGO.instance.CheckRalratiaGift( );	
}

void RalratiaGiftListener( NetworkGO.Process curProcess ) {
	switch( curProcess ) {
	case NetworkGO.Process.SocketConnect:
		break;
	case NetworkGO.Process.MakeConnection:
		break;
	case NetworkGO.Process.CheckGift:
	// Only the CheckGift step does anything: the server result is moved into the local gift queue.
	OnRequestGiftItemDone( );
		break;
	case NetworkGO.Process.Close:
		break;	
	}
}

void	RequestSponsorpay( )
{
	if ( !useSponsorpay )
		return;
	
	string	strAppID = Setting.instance.GetStringValue( "/setting/sponsorpay/app_id" );
	
	string	host = Setting.instance.GetStringValue( "/setting/sponsorpay/server" );
	// An empty setting falls back to a fixed host.
	if ( host == "" ) host = "service.sponsorpay.com";
	// Format places the host at {4}, ahead of the path, and fills the query from the app id and
	// device identifiers.
	string	url = string.Format( "http://{4}/installs?appid={0}&device_id={1}&android_id={2}&mac_address={3}", strAppID, getDeviceUUID( ), getAndroidID( ), getMacAddress( ), host );
	
	WWW2 sp = new WWW2( url );
}

void	InitVungle( )
{
	if ( !useVungle )
		return;
	
	string	strAppID = Setting.instance.GetStringValue( "/setting/vungle/app_id" );
	VungleWarpper.init( strAppID );
}

public static void unregisterLocalPush( LocalPushIDType type )
{
	RalratiaADBinding.cancelLocalPushNotification( PUSH_ID[(int)type] );
}

public static void registerLocalPush( string title, string message, int sec, LocalPushIDType type )
{
	// Any pending notification with the same id is cancelled first, so registering a type again
	// replaces it.
	RalratiaADBinding.cancelLocalPushNotification( PUSH_ID[(int)type] );
	RalratiaADBinding.setLocalPushNotification( 
		PUSH_ID[(int)type], title, StringTable.instance.GetItem(StringTable.StringId.Common_GameName), message, string.Empty, sec );
}

public static void AddPurchaseItem( int itemSeq, string itemID )
{
	RalratiaADBinding.AddPurchaseItem(itemID);
}
public static void RequestProductData( int iItem ) {
	RalratiaBinding.requestProductData( iItem );
}

public void OnRequestGiftItemDone( ) {
	if ( null == NetworkGO.instance )
		return;
	
	int[]	giftIndexes = NetworkGO.instance.retGiftIndex;
	int[]	giftAmmount = NetworkGO.instance.retGiftAmount;
	
	// A null or empty index array leaves the queue unchanged.
	if ( null == giftIndexes
		|| 0 == giftIndexes.Length )
		return;
	
	// giftAmmount must be at least as long as giftIndexes, because the two arrays are read as
	// pairs by position.
	for ( int i = 0 ; i < giftIndexes.Length ; ++i )
	{		
		SaveData.PushGiftItem( giftIndexes[i], giftAmmount[i] );
	}
}

/// <summary>
/// Takes one queued gift and pays it. When the popped index is -1 or the amount is 0, the queue
/// counts as drained: the popup is closed and the current panel gets OnCheckGiftItemEnd.
/// </summary>
public void CheckGiftItem( )
{
	int	itemIndex = 0;
	int	itemAmount = 0;
	
	SaveData.PopGiftItem( ref itemIndex, ref itemAmount );
	
	if ( -1 == itemIndex ||
		0 == itemAmount )
	{
		GUIEventHandler.instance.EndPopup( );
		GUIEventHandler.instance.BroadcastMessageToCurrentPanel( "OnCheckGiftItemEnd" );
		return;
	}
	
	if ( false == OnGiftCheck( itemIndex, itemAmount ) )
	{
		// On failure the gift is pushed back to the queue and a plain message box is shown with no
		// callback, so the chain stops here.
		OnCheckGiftItemError( itemIndex, itemAmount );
	}
	else
	{
		OnCheckGiftItemSuccessful( itemIndex, itemAmount );
	}
}

public void OnCheckGiftItemError( int itemIndex, int itemAmount )
{
	//다음번에 다시 해야함.
	string	errorMessage = string.Format( StringTable.instance.GetItem(StringTable.StringId.Common_GiftError), itemIndex, itemAmount );
	SaveData.PushGiftItem( itemIndex, itemAmount );
	UIMessageBox.instance.Begin(string.Empty, errorMessage);
}

public void OnCheckGiftItemSuccessful( int itemIndex, int itemAmount )
{
	string	itemTypeName = string.Empty;
	
	switch( itemIndex )
	{
	case 1:
		itemTypeName = StringTable.instance.GetItem(StringTable.StringId.Common_GameMoneyName);
		break;
	case 2:
		itemTypeName = StringTable.instance.GetItem(StringTable.StringId.Common_GameCashName);
		break;
	}
	
	// Example: id 2 with amount 50 fills the message with "50" and the cash name; an unknown id
	// leaves the name empty.
	string	giftMessage = string.Format( StringTable.instance.GetItem(StringTable.StringId.Common_GiftMessage), itemAmount.ToString( ), itemTypeName );
	UIMessageBox.instance.Begin( new UIMessageBox.Func1( OnPopupCheckGiftItemOK ) , null, 
		string.Empty, giftMessage, UIMessageBox.MessageType.OK);
}

public void OnPopupCheckGiftItemOK( )
{
	Constants.instance.guiCamera.BroadcastMessage( "OnCheckGiftItem", SendMessageOptions.DontRequireReceiver );
	// Pops the next gift, so each OK press pays out one more queued item until the queue is empty.
	CheckGiftItem( );
}

/// <summary>
/// Id 1 adds to the gold balance and id 2 to the cash balance; for example, cash 100 plus amount 50
/// is stored as 150 and then saved. Any other id returns false and changes nothing.
/// </summary>
protected bool OnGiftCheck( int id, int amount ) {
	bool	gdcc = false;
	switch( id ) {
	case 1:
		gdcc = false;
		break;
	case 2:
		gdcc = true;
		break;
	default:
		return false;		
	}

	SaveData.SetMoney( gdcc, SaveData.GetMoney( gdcc ) + amount );
	
	PlayerPrefsX.instance.Save( );
	
	return true;
}



public static void showOfferButton(bool show) {
	if (!isAvailable) return;
	RalratiaADBinding.showOfferButton(show);
}

public static void showOfferScreen() {
	if (!isAvailable) {		
		Debug.Log ("[Unity] RalratiaHelper - Unavailable");
		return;
	}
	RalratiaADBinding.ShowOfferScreen();
}

public static void requestRalratiaGift() {
	if (!isAvailable) return;
	RalratiaADBinding.requestRalratiaGift();
}

public static float getOsVersion() {
	string osVersion  = RalratiaBinding.getOsVersion();
	if(osVersion == string.Empty) return 0f;
	return float.Parse(osVersion);
}

/// <summary>
/// arg is JSON with a "gift" array of objects holding "name" and "value". Only entries named "VC1"
/// are credited, each as an integer parsed from its value string.
/// </summary>
public	void onGetGift( string arg ) {
	Hashtable jsonObj = (Hashtable)MiniJSON.jsonDecode( arg );
	// Any exception inside the block, such as a missing "gift" list or a value that is not a
	// number, is logged and swallowed; entries credited before it stay credited.
	try {
		Debug.Log ( string.Format( "[UNITY] onGetGift - arg : {0}",arg ));
		
		ArrayList giftList = (ArrayList)jsonObj["gift"];
		
		string	controlKey = "CPI/Reward";
		string	controlCountKey = "CPI/RewardCount";
		int		count = 0;
		
		bool	isSuccess = false;
      	foreach ( Hashtable gift in giftList ){
			Debug.Log( gift["value"] );
			Debug.Log( gift["name"] );

			if ( gift["name"].Equals( "VC1" ) )
			{
				// Rewards are stored as CPI/Reward0, CPI/Reward1 and so on; for example, two VC1
				// entries write two keys and store 3 as the count.
				string	key = controlKey + count.ToString( );
				int		amount = int.Parse((string)gift["value"]);		
				SaveData.SetMoney( true, SaveData.GetMoney( true ) + amount );
				
				PlayerPrefsX.SetInt( key, amount );
				PlayerPrefsX.instance.Save( );
				
				isSuccess = true;
				
				count++;
			}
		}
		
		if( isSuccess ) {
			PlayerPrefsX.SetInt( controlCountKey, count + 1 );
			GUIEventHandler.instance.BroadcastMessageToCurrentPanel( "OnPurchaseSuccess" );
			// Invoked by name, so renaming onCPIRewardShow would break this call without a compile
			// error.
			Invoke( "onCPIRewardShow", 0f );
		}
		
		
	} catch {
		
		Debug.Log ( string.Format( "[UNITY] onGetGift empty - arg : {0}",arg ) );
	}
}

public void	onCPIRewardShow( )
{
	string	controlKey = "CPI/Reward";
	string	controlCountKey = "CPI/RewardCount";
	int		count = PlayerPrefsX.GetInt( controlCountKey, 0 );
	
	Debug.Log ( "[UNITY] Max Reward Count : " + count );
	
	int		i = 0;
	// Shows only the first stored reward it finds and deletes that key, so each call handles one
	// reward.
	for ( i = 0 ; i < count ; ++i )
	{
		string	key = controlKey + i.ToString( );
		if ( PlayerPrefsX.HasKey( key ) )
		{
			int		amount = PlayerPrefsX.GetInt( key );
			UIPopupDailyEventReward popup = (UIPopupDailyEventReward)GUIEventHandler.instance.GetRuntimePanel("Panel_Popup_DailyEvent_Reward");
			popup.setRewardData( onCPIRewardClose, 
				StringTable.instance.GetItem( StringTable.StringId.CPI_Reward_Title ),
				string.Empty,
				string.Format( StringTable.instance.GetItem( StringTable.StringId.CPI_Reward_Message ), amount ),
				_Cash_IconPrefab, true);
			GUIEventHandler.instance.BeginPopup( popup );
			
			PlayerPrefsX.DeleteKey( key );
			
			break;
		}
	}
	
	// No stored key was left in the range, so the count key is removed and the chain ends.
	if ( i == count )
	{
		PlayerPrefsX.DeleteKey( controlCountKey );
	}
}

public void	onCPIRewardClose( )
{
	//	추가 팝업이 있는지
	GUIEventHandler.instance.EndPopup( );
	// Shows the next reward after closing this one. For example, with count 3 and keys 0 and 1
	// stored, the rewards show in two popups, and a third pass deletes the count.
	Invoke( "onCPIRewardShow", 0f );
}

public void onGetGiftFailed( string arg ) {
	Debug.Log( arg );
}


public void OnInAppPurchaseSuccessful(PurchaseItemData item)
{
	// The server report runs only on iPhone; other platforms ignore the event.
	if( Application.platform == RuntimePlatform.IPhonePlayer )
	{
		BrirarenSocket brirarenSocket = new BrirarenSocket( NetEventHandler.instance );
		NetEventHandler.instance.AddBrirarenSocket( brirarenSocket );
		// The price is rounded up, so 0.99 is sent as 1.
		int price = Mathf.CeilToInt( item.price );
		string productCode = Setting.instance.GetStringValue( "/setting/build/version" );
		string charge = "1";
		brirarenSocket.Start( brirarenAddress, brirarenPort, 
			Constants.appID, item.identifier, Constants.gameID, item.identifier, price, Constants.salesCode, productCode, charge, Constants.companyCode);
	}
}

/// <summary>
/// Places the live icon near the bottom-right. Screens above the base size are halved, then reduced
/// by a fraction and by the 121x32 icon size. Example: a 960x640 non-iPad becomes 480x320, then
/// 450x284.4, then 329x252.4. A 2048x1536 iPad gives 817.7x582.4.
/// </summary>
public static	Vector2	GetLivePos( )
{
	bool	isiPad = 	SystemInfo.deviceModel.Contains( "iPad" );
	float	screenHalfWidth = Screen.width;
	float	screenHalfHeight =Screen.height;
	
	//	미리 만들어진 icon propab을 이용함
	float	width = 121f;
	float	height = 32f;
	
	if ( isiPad ) {
		if ( screenHalfWidth > 1024f && screenHalfHeight > 768f )
		{
			screenHalfWidth *= 0.5f;
			screenHalfHeight *= 0.5f;
		}
		
		screenHalfWidth -= screenHalfWidth / 12f;
		screenHalfHeight -= screenHalfHeight / 5f;	
	} else {
		if ( screenHalfWidth > 480f && screenHalfHeight > 320f )
		{
			screenHalfWidth *= 0.5f;
			screenHalfHeight *= 0.5f;
		}
		
		screenHalfWidth -= screenHalfWidth / 16f;
		screenHalfHeight -= screenHalfHeight / 9f;	
	}
	
	screenHalfWidth -= width;
	screenHalfHeight -= height;
	
	return new Vector2( screenHalfWidth, screenHalfHeight );
	
}

public static	bool	IsSupportedDevice( )
{
	// The listed older generations are rejected. Unknown and the listed later ones are accepted,
	// and any other generation is accepted unless the model name contains "iPad".
	switch ( iPhoneSettings.generation )
	{
	case iPhoneGeneration.iPhone:
	case iPhoneGeneration.iPhone3G:
	case iPhoneGeneration.iPodTouch1Gen:
	case iPhoneGeneration.iPodTouch2Gen:
	case iPhoneGeneration.iPad1Gen:
	case iPhoneGeneration.iPad2Gen:
		return false;
	case iPhoneGeneration.Unknown:
	case iPhoneGeneration.iPhone3GS:
	case iPhoneGeneration.iPodTouch3Gen:
	case iPhoneGeneration.iPhone4:
	case iPhoneGeneration.iPodTouch4Gen:
		return true;
	default:
		return !SystemInfo.deviceModel.Contains( "iPad" );
		
	}
}

//언어
public	static	string	getCurrentLanguage( )
{
	return RalratiaBinding.getCurrentLanguage( );
}

//디바이스 확인
public	static	int	checkDevice( ) {
	return 0;
}

//CS UUID
public static string getCSCode() {
	return RalratiaADBinding.getUUID();
}
//briraren UUID
public static string getDeviceUUID() {
	return RalratiaADBinding.getUUID();
}

public static string getDeviceUDID() {
	return RalratiaADBinding.getUDID();
}

public	static	string	getAndroidID( )
{
	return RalratiaADBinding.getAndroidID( );
}

public	static	string	getMacAddress( )
{
	return RalratiaADBinding.getMacAddress( );
}

public	static	string	getPhoneNumber( )
{
	return RalratiaADBinding.getPhoneNumber( );
}

public static void createNewsBanner() {	
}

public static void showPromotionBanner(bool show) {
	RalratiaADBinding.showNewsBanner(show, GV_PROMOTION_BANNER_ADDRESS);
}

public static void showBottomBanner(bool show) {
	RalratiaADBinding.showNewsBanner(show, GV_BOTTOM_BANNER_ADDRESS);
}

public	static	void	showFullBanner( bool show ) {
	RalratiaADBinding.showNewsBanner( show, GV_EVENT_BANNER_ADDRESS );
}

public static	void InitRalratiaLive( float x, float y, string IconeName ) {
}

public static void showLive( bool show ) {
}

public static void sendProfileData() {
}

/// <summary>
/// "iPhone OS 6.1" yields 6. A leading part that is not a number gives 0 rather than -1, because
/// TryParse overwrites the out value when it fails.
/// </summary>
public static float iOSVersion
{
	get { 
		float version = -1.0f;
		string oldversion =  SystemInfo.operatingSystem.Replace("iPhone OS ", "");
		float.TryParse( oldversion.Split( '.' )[0], out version );
		return version;
	}
}
}
