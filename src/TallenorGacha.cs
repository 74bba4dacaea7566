/*
 * Talks to a gacha server with HTTP POST requests. RequestInfo fetches the item list,
 * RequestBuyGachaitem buys an item, and a successful buy is followed by a finish request. Each
 * request builds a JSON body, encrypts it with AES when _encrypt is set, and starts a WWW2. Update
 * then polls that single _www each frame according to _curState, calls the stored callbacks on
 * error, completion or timeout, and returns to Standby. The outcome of a purchase is kept in
 * PlayerPrefs and sent with the next buy or finish request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TallenorGacha : MonoBehaviour
{
    /// <summary>
    /// Fills in the server choice and client identity for each request; realServer picks between
    /// the two host fields.
    /// </summary>
    public delegate void OnGetGameInfo(out bool realServer, out string gameId, out string vendor, out string bundle, out string uuid, out string locale);
    public delegate void OnAckInfoSuccess(Dictionary<string, GachaItemData> gachaitemList);
    /// <summary>
    /// Receives the bought in-game item IDs and the default item ID, and must return one flag per
    /// item; a true flag records the default ID for that item instead.
    /// </summary>
    public delegate void OnAckBuyGachaitemSuccess(string[] ingameitemIDList, string defaultIngameitemId, out bool[] selectedDefaultIngameitemList);
    public delegate void OnAckFailed(TallenorResult.ERROR_CODE errorType, string message);

    /// <summary>
    /// Awake sets this to the most recently awakened instance.
    /// </summary>
    public static TallenorGacha _instance = null;

    public bool _showLog = false;

    public struct GachaItemData
    {
        public string info;
        public string shopName;
    }

    public enum State
    {
        Standby,
        Info,
        BuyItem,
        Finish
    };

    /// <summary>
    /// Drives Update: each state other than Standby polls _www for the request of that kind.
    /// </summary>
    protected State _curState = State.Standby;
    protected WWW2 _www = null;

    protected OnAckInfoSuccess _ackInfoSuccessCallback = null;
    protected OnAckBuyGachaitemSuccess _ackBuyGachaitemSuccessCallback = null;
    protected OnAckFailed _ackFailedCallback = null;
    protected OnGetGameInfo _getGameInfoCallback = null;

    protected float _requestTime = 0f;
    /// <summary>
    /// When true, request bodies are encrypted and response bodies are decrypted with _aesCipher.
    /// </summary>
    protected bool _encrypt = true;


    protected string _testDomainURL = "gacha.qa.example";
    protected string _realDomainURL = "gacha.example";
    /// <summary>
    /// Measured in seconds from _requestTime on the real-time clock.
    /// </summary>
    protected float _timeoutSecond = 5f;

    protected AESCipher _aesCipher = new AESCipher("YOUR_AES_KEY", "YOUR_AES_IV");

    /// <summary>
    /// Inserted into the endpoint path, so rev 3 gives /gacha_rev3/info.
    /// </summary>
    protected int _rev = 3;


    /// <summary>
    /// The request methods do not check this themselves; starting one while another is running
    /// replaces _www and the callbacks.
    /// </summary>
    public bool canRequest
    {
        get
        {
            return _curState == State.Standby;
        }
    }

    public void RequestInfo(OnGetGameInfo getGameInfoCallback, OnAckInfoSuccess successCallback, OnAckFailed failedCallback)
    {
        if(_showLog)
            Debug.Log("[TallenorGacha.RequestInfo] Begin");

        _getGameInfoCallback = getGameInfoCallback;

        _ackInfoSuccessCallback = successCallback;
        _ackFailedCallback = failedCallback;
        _curState = State.Info;

        bool realServer;
        string gameId, vendor, bundle, uuid, locale;
        _getGameInfoCallback(out realServer, out gameId, out vendor, out bundle, out uuid, out locale);

        // realServer true selects _realDomainURL; Awake may have set both hosts to the same value.
        string destURL = string.Format("http://{0}/gacha_rev{1}/info", realServer ? _realDomainURL : _testDomainURL, _rev);
        Debug.Log(destURL);

        string postData;
        System.Collections.Hashtable postParam = new System.Collections.Hashtable();
        postParam.Add("GAME_ID", gameId);
        postParam.Add("VENDOR", vendor);
        postParam.Add("BUNDLE_VER", bundle);
        postParam.Add("LOCALE", locale);

        // Only GAME_ID, VENDOR, BUNDLE_VER and LOCALE are sent; the info request does not use
        // uuid.
        postData = MiniJSON.jsonEncode(postParam);
        byte[] postDataBytes = System.Text.Encoding.UTF8.GetBytes(_encrypt ? _aesCipher.Encrypt(postData) : postData);

        if (_showLog)
            Debug.Log(string.Format("[TallenorGacha.RequestInfo] DestURL=[{0}], PostData=[{1}]", destURL, postData));

        _www = new WWW2(destURL, postDataBytes);
        // Starts the timeout window that Update checks.
        _requestTime = Time.realtimeSinceStartup;
    }

    public void RequestBuyGachaitem(OnGetGameInfo getGameInfoCallback,
        string gachaitemId, int buyCount, OnAckBuyGachaitemSuccess successCallback, OnAckFailed failedCallback)
    {
        if (_showLog)
            Debug.Log("[TallenorGacha.RequestBuyGachaitem] Begin");

        // Stored so that the finish request sent after a successful buy can get the same identity
        // values.
        _getGameInfoCallback = getGameInfoCallback;

        _ackBuyGachaitemSuccessCallback = successCallback;
        _ackFailedCallback = failedCallback;
        _curState = State.BuyItem;

        bool realServer;
        string gameId, vendor, bundle, uuid, locale;
        _getGameInfoCallback(out realServer, out gameId, out vendor, out bundle, out uuid, out locale);

        string destURL = string.Format("http://{0}/gacha_rev{1}/buyitem", realServer ? _realDomainURL : _testDomainURL, _rev);

        string postData;
        System.Collections.Hashtable postParam = new System.Collections.Hashtable();
        postParam.Add("UUID", uuid);
        postParam.Add("GAME_ID", gameId);
        postParam.Add("VENDOR", vendor);
        postParam.Add("GACHA_ID", gachaitemId);
        postParam.Add("USER_BUY_COUNT", buyCount);
        // Reports the previous purchase: the saved gacha ID, or "0" when none is stored.
        postParam.Add("LAST_BUYITEM_GACHA_ID", PlayerPrefs.GetString("COCOGACHA_LAST_GACHA_ID", "0"));

        List<System.Collections.Hashtable> lastBuyitemList = new List<System.Collections.Hashtable>();
        // Each index below the saved count has UID, item ID and buy time keys written by the
        // BuyItem branch of Update; a missing key falls back to "0".
        int lastBuyItemCount = PlayerPrefs.GetInt("COCOGACHA_LASTINGAME_BUY_COUNT", 0);
        for (int lastBuyItemIdx = 0; lastBuyItemIdx < lastBuyItemCount; ++lastBuyItemIdx)
        {
            System.Collections.Hashtable lastBuyitem = new System.Collections.Hashtable();
            lastBuyitem.Add("INGAME_UID", PlayerPrefs.GetString(string.Format("COCOGACHA_LASTINGAME_ITEM_UID{0}", lastBuyItemIdx), "0"));
            lastBuyitem.Add("INGAME_ITEMID", PlayerPrefs.GetString(string.Format("COCOGACHA_LASTINGAME_ITEM_ID{0}", lastBuyItemIdx), "0"));
            lastBuyitem.Add("INGAME_BUYTIME", PlayerPrefs.GetString(string.Format("COCOGACHA_LASTINGAME_BUY_TIME{0}", lastBuyItemIdx), "0"));
            lastBuyitemList.Add(lastBuyitem);
        }
        // Sent as a JSON array of objects, empty when no count is saved.
        postParam.Add("LAST_BUYITEM_LOG", lastBuyitemList.ToArray());

        postData = MiniJSON.jsonEncode(postParam);

        byte[] postDataBytes = System.Text.Encoding.UTF8.GetBytes(_encrypt ? _aesCipher.Encrypt(postData) : postData);

        if (_showLog)
        {
            Debug.Log(postData);
            Debug.Log(string.Format("[TallenorGacha.RequestBuyGachaitem] DestURL=[{0}], PostData=[{1}]", destURL, postData));
        }

        _www = new WWW2(destURL, postDataBytes);
        _requestTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Called through SendMessage from Update after a buy succeeds. It resends the purchase log
    /// that was just saved, and Update uses its response only to release _www.
    /// </summary>
    private void RequestFinish()
    {
        if (_showLog)
            Debug.Log("[TallenorGacha.RequestFinish] Begin");

        _curState = State.Finish;

        bool realServer;
        string gameId, vendor, bundle, uuid, locale;
        // Relies on the _getGameInfoCallback stored by the buy request that came before it.
        _getGameInfoCallback(out realServer, out gameId, out vendor, out bundle, out uuid, out locale);

        string destURL = string.Format("http://{0}/gacha_rev{1}/finish", realServer ? _realDomainURL : _testDomainURL, _rev);

        string postData;
        System.Collections.Hashtable postParam = new System.Collections.Hashtable();
        postParam.Add("UUID", uuid);
        postParam.Add("GAME_ID", gameId);
        postParam.Add("VENDOR", vendor);
        postParam.Add("LAST_BUYITEM_GACHA_ID", PlayerPrefs.GetString("COCOGACHA_LAST_GACHA_ID", "0"));

        List<System.Collections.Hashtable> lastBuyitemList = new List<System.Collections.Hashtable>();
        int lastBuyItemCount = PlayerPrefs.GetInt("COCOGACHA_LASTINGAME_BUY_COUNT", 0);
        for (int lastBuyItemIdx = 0; lastBuyItemIdx < lastBuyItemCount; ++lastBuyItemIdx)
        {
            System.Collections.Hashtable lastBuyitem = new System.Collections.Hashtable();
            lastBuyitem.Add("INGAME_UID", PlayerPrefs.GetString(string.Format("COCOGACHA_LASTINGAME_ITEM_UID{0}", lastBuyItemIdx), "0"));
            lastBuyitem.Add("INGAME_ITEMID", PlayerPrefs.GetString(string.Format("COCOGACHA_LASTINGAME_ITEM_ID{0}", lastBuyItemIdx), "0"));
            lastBuyitem.Add("INGAME_BUYTIME", PlayerPrefs.GetString(string.Format("COCOGACHA_LASTINGAME_BUY_TIME{0}", lastBuyItemIdx), "0"));
            lastBuyitemList.Add(lastBuyitem);
        }
        postParam.Add("LAST_BUYITEM_LOG", lastBuyitemList.ToArray());

        postData = MiniJSON.jsonEncode(postParam);

        byte[] postDataBytes = System.Text.Encoding.UTF8.GetBytes(_encrypt ? _aesCipher.Encrypt(postData) : postData);

        if (_showLog)
            Debug.Log(string.Format("[TallenorGacha.RequestFinish] DestURL=[{0}], PostData=[{1}]", destURL, postData));

        _www = new WWW2(destURL, postDataBytes);
        _requestTime = Time.realtimeSinceStartup;
    }

    // Unity Functions
    void Awake()
    {
        _instance = this;
        // A non-empty configured host replaces both the test and the real host, so realServer no
        // longer changes where requests go.
        string host = Setting.instance.GetStringValue("/setting/game/gacha_server");
        if (host != "") _testDomainURL = _realDomainURL = host;
    }

    void Update()
    {
        switch (_curState)
        {
            case State.Info:
                // Error is checked before isDone, so a failed request always takes the error path.
                if (_www.error != null)
                {
                    if (_showLog)
                        Debug.Log(string.Format("[TallenorGacha.Update] InfoWWW error=[{0}]", _www.error));

                    _ackFailedCallback(TallenorResult.ERROR_CODE.ERR_UNKNOWN, _www.error);
                    _www.Dispose();
                    _www = null;
                    _curState = State.Standby;
                }
                else if (_www.isDone)
                {
                    if (_showLog)
                        Debug.Log("[TallenorGacha.Update] InfoWWW isDone");

                    try
                    {
                        // The response is decrypted the same way the request was encrypted; any
                        // parse, cast or lookup failure below goes to the catch.
                        System.Collections.Hashtable table = (System.Collections.Hashtable)MiniJSON.jsonDecode(_encrypt ? _aesCipher.Decrypt(_www.text) : _www.text);

                        // The decoded number is unboxed as double and truncated to int.
                        int resultCode = (int)((double)table["RESULT_CODE"]);

                        // Code 9 maps to ERR_EXPIRED and 0 to success; every other code maps to
                        // ERR_INTERNAL_SERVER, with the code in the message.
                        if (resultCode == 9)
                        {
                            _ackFailedCallback(TallenorResult.ERROR_CODE.ERR_EXPIRED, string.Empty);
                        }
                        else if (resultCode == 0)
                        {
                            Dictionary<string, GachaItemData> gachaitemList = new Dictionary<string,GachaItemData>();

                            ArrayList gachaArray = (ArrayList)table["GACHAITEM_LIST"];
                            foreach(Hashtable tmp in gachaArray)
                            {
                                string key = (string)(tmp["GACHAITEM_ID"]);

                                GachaItemData gachaItem;
                                gachaItem.info = (string)(tmp["GACHAITEM_INFO"]);
                                gachaItem.shopName = (string)(tmp["SHOP_NAME"]);
                                // A repeated GACHAITEM_ID throws here, and the catch reports it as
                                // an internal server error.
                                gachaitemList.Add(key, gachaItem);
                            }

                            _ackInfoSuccessCallback(gachaitemList);
                        }
                        else
                        {
                            Debug.Log("Error");
                            _ackFailedCallback(TallenorResult.ERROR_CODE.ERR_INTERNAL_SERVER, string.Format("RESULT_CODE={0}", resultCode));
                        }

                        _www.Dispose();
                        _www = null;
                        // Every exit path disposes _www and returns to Standby, so canRequest
                        // becomes true again.
                        _curState = State.Standby;
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log("Error");
                        _ackFailedCallback(TallenorResult.ERROR_CODE.ERR_INTERNAL_SERVER, string.Format("RESULT_CODE={0}", e.ToString()));
                        _www.Dispose();
                        _www = null;
                        _curState = State.Standby;
                    }
                }
                else if (_requestTime + _timeoutSecond < Time.realtimeSinceStartup)
                {
                    if (_showLog)
                        Debug.Log("[TallenorGacha.Update] InfoWWW Timeout");

                    _ackFailedCallback(TallenorResult.ERROR_CODE.ERR_ACCESS_TIMEOUT, "Timeout!");
                    _www.Dispose();
                    _www = null;
                    _curState = State.Standby;
                }
                break;

            case State.BuyItem:
                if (_www.error != null)
                {
                    if (_showLog)
                        Debug.Log(string.Format("[TallenorGacha.Update] BuyGachaitemWWW error=[{0}]", _www.error));

                    _ackFailedCallback(TallenorResult.ERROR_CODE.ERR_UNKNOWN, _www.error);
                    _www.Dispose();
                    _www = null;
                    _curState = State.Standby;
                }
                else if (_www.isDone)
                {
                    if (_showLog)
                        Debug.Log("[TallenorGacha.Update] BuyGachaitemWWW isDone");

                    try
                    {

                    System.Collections.Hashtable table = (System.Collections.Hashtable)MiniJSON.jsonDecode(_encrypt ? _aesCipher.Decrypt(_www.text) : _www.text);

                    int resultCode = (int)((double)table["RESULT_CODE"]);
                    if (_showLog)
                    {
                        Debug.Log(resultCode);
                        Debug.Log(_aesCipher.Decrypt(_www.text));
                    }

                    if (resultCode == 9)
                    {
                        _ackFailedCallback(TallenorResult.ERROR_CODE.ERR_EXPIRED, string.Empty);
                    }
                    else if (resultCode == 0)
                    {
                        string inGameGachaId = (string)table["INGAME_GACHA_ID"];
                        string inGameDefaultItemId = (string)table["INGAME_DEFAULT_ITEMID"];


                        ArrayList buyItemArray = (ArrayList)table["BUY_ITEM_LIST"];

                        List<string> UIDs = new List<string>();
                        List<string> ItemIDs = new List<string>();
                        List<string> BuyTimes = new List<string>();
                        foreach (Hashtable tmp in buyItemArray)
                        {
                            UIDs.Add((string)(tmp["INGAME_UID"]));
                            ItemIDs.Add((string)(tmp["INGAME_ITEMID"]));
                            BuyTimes.Add((string)(tmp["INGAME_BUYTIME"]));
                        }

                        bool[] selectedDefaultItemList;
                        // The callback runs before anything is saved, so the previous log is still
                        // stored while it runs.
                        _ackBuyGachaitemSuccessCallback(ItemIDs.ToArray(), inGameDefaultItemId, out selectedDefaultItemList);

                        PlayerPrefs.SetString("COCOGACHA_LAST_GACHA_ID", inGameGachaId);
                        // Replaces the saved purchase log. Older indexed keys beyond the new count
                        // stay stored but are never read, because reads stop at the count.
                        PlayerPrefs.SetInt("COCOGACHA_LASTINGAME_BUY_COUNT", UIDs.Count);
                        for (int lastBuyItemIdx = 0; lastBuyItemIdx < UIDs.Count; ++lastBuyItemIdx)
                        {
                            PlayerPrefs.SetString(string.Format("COCOGACHA_LASTINGAME_ITEM_UID{0}", lastBuyItemIdx), UIDs[lastBuyItemIdx]);
                            // Example: items A and B, default D and flags [false, true] save A and
                            // D. The flag array needs one entry per item; a shorter one throws
                            // into the catch.
                            PlayerPrefs.SetString(string.Format("COCOGACHA_LASTINGAME_ITEM_ID{0}", lastBuyItemIdx), selectedDefaultItemList[lastBuyItemIdx] ? inGameDefaultItemId : ItemIDs[lastBuyItemIdx]);
                            PlayerPrefs.SetString(string.Format("COCOGACHA_LASTINGAME_BUY_TIME{0}", lastBuyItemIdx), BuyTimes[lastBuyItemIdx]);
                        }

                        _www.Dispose();
                        _www = null;
                        // Standby is set before RequestFinish, which then moves the state to
                        // Finish.
                        _curState = State.Standby;

                        // SendMessage reaches the private RequestFinish on this GameObject.
                        SendMessage("RequestFinish");
                    }
                    else
                    {
                        Debug.Log("Error");
                        _ackFailedCallback(TallenorResult.ERROR_CODE.ERR_INTERNAL_SERVER, string.Format("RESULT_CODE={0}", resultCode));
                        _www.Dispose();
                        _www = null;
                        _curState = State.Standby;
                    }
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log("Error");
                        // _www is null here only when the exception came after the success path
                        // had released it, for example from RequestFinish, so no failure is
                        // reported for a purchase already acknowledged.
                        if (_www != null)
                        {
                            _ackFailedCallback(TallenorResult.ERROR_CODE.ERR_INTERNAL_SERVER, string.Format("RESULT_CODE={0}", e.ToString()));
                            _www.Dispose();
                            _www = null;
                        }
                        _curState = State.Standby;
                    }
                }
                else if (_requestTime + _timeoutSecond < Time.realtimeSinceStartup)
                {
                    if (_showLog)
                        Debug.Log("[TallenorGacha.Update] BuyGachaitemWWW Timeout");

                    _ackFailedCallback(TallenorResult.ERROR_CODE.ERR_ACCESS_TIMEOUT, "Timeout!");
                    _www.Dispose();
                    _www = null;
                    _curState = State.Standby;
                }
                break;

            // The finish request has no callbacks; error, completion and timeout all just release
            // _www.
            case State.Finish:
                if (_www.error != null)
                {
                    if (_showLog)
                        Debug.Log(string.Format("[TallenorGacha.Update] FinishWWW error=[{0}]", _www.error));

                    _www.Dispose();
                    _www = null;
                    _curState = State.Standby;
                }
                else if (_www.isDone)
                {
                    if (_showLog)
                        Debug.Log("[TallenorGacha.Update] FinishWWW isDone");

                    _www.Dispose();
                    _www = null;
                    _curState = State.Standby;
                }
                else if (_requestTime + _timeoutSecond < Time.realtimeSinceStartup)
                {
                    if (_showLog)
                        Debug.Log("[TallenorGacha.Update] FinishWWW Timeout");

                    _www.Dispose();
                    _www = null;
                    _curState = State.Standby;
                }
                break;
        }
    }
}
