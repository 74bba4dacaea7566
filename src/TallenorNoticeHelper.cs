/*
 * Keeps the latest notice text for other code to display. Start requests a notice through
 * TallenorNotice. A successful result fills titleStr and messageStr with #NL# markers turned into
 * line breaks; a failure clears them. isAvaiableNotice is true only when both are non-empty.
 */
using UnityEngine;
using System;

public class TallenorNoticeHelper : MonoBehaviour
{
    public bool _real;
    public delegate void ResultNotice(TallenorResult result, string title, string message);
    private static TallenorNoticeHelper _instance;
    public static TallenorNoticeHelper Instance
    {
        get
        {
            return _instance;
        }
    }
    // 사용할 문자열
    public string titleStr
    {
        get;
        private set;
    }

    public string messageStr
    {
        get;
        private set;
    }

    public bool isAvaiableNotice
    {
        get
        {
            return !string.IsNullOrEmpty(titleStr) && !string.IsNullOrEmpty(messageStr);
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        RequestNotice(new ResultNotice(OnNoticeResult));
    }

    void OnNoticeResult(TallenorResult result, string title, string message)
    {
        if (result.IsSuccess)
        {
            titleStr = title.Replace("#NL#", "\n");
            messageStr = message.Replace("#NL#", "\n");
        }
        else
        {
            titleStr = messageStr = string.Empty;
        }
    }

    /// <summary>
    /// Supplies identity values to TallenorNotice; the last value is the current language ID, which
    /// is sent as the locale.
    /// </summary>
    private void OnGetGameInfo(out bool realServer, out string gameId, out string vendor, out string bundle, out string defaultLangId)
    {
        realServer = _real;
        gameId = "PH";
        vendor = Constants.VersionName;
        bundle = Constants.bundleVersion;
        defaultLangId = StringTable.instance.curLangId.ToString();
    }

    public void ClearNotice()
    {
        titleStr = messageStr = string.Empty;
    }

    public void RequestNotice(ResultNotice onResult)
    {
        // When a notice request is already running, nothing is sent and onResult is never called.
        if (TallenorNotice.canRequest)
        {
            TallenorNotice.Request(OnGetGameInfo, delegate(string title, string message)
                {
                    // Success is wrapped as ERR_COMMUNICATION_COMPLETE so that IsSuccess is true.
                    onResult(new TallenorResult(TallenorResult.ERROR_CODE.ERR_COMMUNICATION_COMPLETE, string.Empty), title, message); 
                },
                delegate(TallenorResult.ERROR_CODE errorType, string message)
                {
                    onResult(new TallenorResult(errorType, message), string.Empty, string.Empty);
                });
        }
    }
}
