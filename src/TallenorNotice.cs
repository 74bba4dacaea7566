/*
 * Fetches a notice with an HTTP GET and passes its title and message to callbacks. The state, the
 * WWW2 and the callbacks are static, so one request is shared by all instances. Request is static
 * but reads _showLog through _instance, so an instance must have run Awake first. Update on that
 * instance polls the request for an error, completion or a 10 second timeout, then returns to
 * Standby.
 */
using UnityEngine;
using System.Collections;

public class TallenorNotice : MonoBehaviour
{
    /// <summary>
    /// The fifth out value is placed in the query as the locale.
    /// </summary>
    public delegate void OnGetGameInfo(out bool realServer, out string gameId, out string vendor, out string bundle, out string uuid);
    public delegate void OnAckSuccess(string title, string msg);
    public delegate void OnAckFailed(TallenorResult.ERROR_CODE errorType, string message);
    protected static TallenorNotice _instance = null;


    public bool _showLog = false;

    public enum State
    {
        Standby,
        Requesting
    };

    protected static State _curState = State.Standby;
    protected static WWW2 _www = null;

    protected static OnAckSuccess _ackSuccessCallback = null;
    protected static OnAckFailed _ackFailedCallback = null;
    protected static OnGetGameInfo _getGameInfoCallback = null;

    protected static float _requestTime = 0f;


    protected static string _testDomainURL = "notice.example/notice_v1";
    protected static string _realDomainURL = "notice.example/notice_v1";
    protected static float _timeoutSecond = 10f;

    /// <summary>
    /// Request does not check this itself; callers such as TallenorNoticeHelper check it first.
    /// </summary>
    public static bool canRequest
    {
        get
        {
            return _curState == State.Standby;
        }
    }

    public static void Request(OnGetGameInfo getGameInfoCallback, OnAckSuccess successCallback, OnAckFailed failedCallback)
    {
        if (_instance._showLog)
            Debug.Log("[TallenorNotice.Request] Begin");

        _getGameInfoCallback = getGameInfoCallback;

        _ackSuccessCallback = successCallback;
        _ackFailedCallback = failedCallback;
        _curState = State.Requesting;

        bool realServer;
        string gameId, vendor, bundle, locale;
        _getGameInfoCallback(out realServer, out gameId, out vendor, out bundle, out locale);

        string destURL;
        // The query carries gameid, locale, version (the vendor value) and clientver (the bundle
        // value).
        destURL = string.Format("http://{0}?gameid={1}&locale={2}&version={3}&clientver={4}",
            realServer ? _realDomainURL : _testDomainURL,
            gameId, locale, vendor, bundle);
        if (_instance._showLog)
            Debug.Log(string.Format("[TallenorNotice.RequestInfo] DestURL=[{0}]", destURL));

        _www = new WWW2(destURL);
        _requestTime = Time.realtimeSinceStartup;
    }

    // Unity Functions
    void Awake()
    {
        _instance = this;
        string host = Setting.instance.GetStringValue("/setting/game/notice_server");
        // A non-empty configured host replaces both hosts.
        if (host != "") _testDomainURL = _realDomainURL = host;
    }

    void Update()
    {
        switch (_curState)
        {
            case State.Requesting:
                if (_www.error != null)
                {
                    if (_showLog)
                        Debug.Log(string.Format("[TallenorNotice.Update] InfoWWW error=[{0}]", _www.error));

                    _ackFailedCallback(TallenorResult.ERROR_CODE.ERR_UNKNOWN, _www.error);
                    _www.Dispose();
                    _www = null;
                    _curState = State.Standby;
                }
                else if (_www.isDone)
                {
                    if (_showLog)
                        Debug.Log("[TallenorNotice.Update] InfoWWW isDone");

                    // The notice response is read as plain JSON, with no decryption.
                    System.Collections.Hashtable table = (System.Collections.Hashtable)MiniJSON.jsonDecode(_www.text);
                    
                    // Stays -999 when ResultCode cannot be read, because the catch swallows the
                    // failure, and the failure path then reports RESULT_CODE=-999. A failure after
                    // ResultCode has been read keeps that code.
                    int resultCode = -999;
                    string title = string.Empty, msg = string.Empty;
                    try
                    {
                        resultCode = (int)((double)table["ResultCode"]);
                        title = (string)table["Title"];
                        msg = (string)table["Msg"];
                    }
                    catch (System.Exception)
                    {
                    }
                    if (resultCode == 0)
                    {
                        _ackSuccessCallback(title, msg);
                    }
                    else
                    {
                        _ackFailedCallback(TallenorResult.ERROR_CODE.ERR_INTERNAL_SERVER, string.Format("RESULT_CODE={0}", resultCode));
                    }

                    _www.Dispose();
                    _www = null;
                    _curState = State.Standby;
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
        }
    }
}
