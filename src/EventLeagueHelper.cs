/*
 * A single scene component talks to the event league server over HTTP. Awake stores the instance,
 * reads the base URL from settings (or a fixed local address when isLocalhost is set) and starts a
 * server-time request. JSON GET and POST requests are queued and finished one at a time by Update
 * in enqueue order. Each reply is unwrapped into a result code plus its RESULT_CONTENT payload
 * before the caller's callback runs. Images skip the queue and load in their own coroutine.
 */
using MaldivesUnity.LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class EventLeagueHelper : MonoBehaviour
{
    private static EventLeagueHelper _instance;
    public static EventLeagueHelper Instance
    {
        get { return _instance; }
    }

    public bool isLocalhost = false;
    private string serviceUrl = string.Empty;
    public string ServiceURL
    {
        get { return serviceUrl; }
    }

    string url_setting_path = "/setting/game/eventleague_server_url";

    string request_league = "/event/RequestEventLeague?locale={0}";
    string request_reward = "/event/RequestReward?locale={0}";
    string request_update = "/event/UpdateRankingPts?locale={0}";
    string request_time = "/Time/GetTime";

    Vector3 _infoTextureSize = new Vector3(230, 100, 10);
    public Vector3 InfoTextureSize { get { return _infoTextureSize; } }


    /// <summary>
    /// Requests are handled strictly first in, first out. A slow request at the head delays every
    /// later callback, even if the later ones finished first.
    /// </summary>
    Queue<WWW2> requestQueue = new Queue<WWW2>();
  
    void Awake()
    {
        _instance = this;

        serviceUrl = Setting.instance.GetStringValue(url_setting_path);

        if(isLocalhost) serviceUrl = "http://localhost:19135";

        RequestServerTime();
    }

    /// <summary>
    /// Holds a base time such that adding the current realtimeSinceStartup gives an estimated UTC
    /// now.
    /// </summary>
    DateTime utcNow = DateTime.UtcNow;
    public DateTime UTC_NOW { get { return utcNow.AddSeconds(Time.realtimeSinceStartup); } }
    void RequestServerTime()
    {
        RequestWWW(serviceUrl + request_time, (result, ack) =>
        {
            if (result.IsSuccess)
            {
                // The payload is read as a tick count. If it arrives when realtimeSinceStartup is
                // 5s, the base is set to server time minus 5s, so at 65s UTC_NOW reads server time
                // plus 60s.
                utcNow = new DateTime((long)ack).AddSeconds(-Time.realtimeSinceStartup);
            }
            else
            {
                // Without a server reply, local UTC is used with the same offset scheme, so
                // UTC_NOW tracks the device clock.
                utcNow = DateTime.UtcNow.AddSeconds(-Time.realtimeSinceStartup);
            }
        });
    }

    public void RequestEventLeague(Action<TallenorResult, JsonData> result)
    {
        RequestWWW(serviceUrl + string.Format(request_league, StringTable.instance.curLangId), result);
    }

    public void RequestReward(string prev_league_id, Action<TallenorResult, JsonData> result)
    {
        // Both POST requests identify the user by this code and send the locale in the query
        // string.
        string uid = RalratiaHelper.getCSCode();

        JsonData json = new JsonData();
        json["USER_UID"] = uid;
        json["LEAGUE_ID"] = prev_league_id;

        string service_url = serviceUrl + string.Format(request_reward, StringTable.instance.curLangId);

        RequestPostWWW(service_url, json, result);
    }

    public void UpdateRankingPts(string cur_league_id, int ranking_pts, Action<TallenorResult, JsonData> result)
    {
        string uid = RalratiaHelper.getCSCode();

        JsonData json = new JsonData();
        json["USER_UID"] = uid;
        json["LEAGUE_ID"] = cur_league_id;
        json["USER_RANKING_PTS"] = ranking_pts;

        string service_url = serviceUrl + string.Format(request_update, StringTable.instance.curLangId);

        RequestPostWWW(service_url, json, result);
    }

    public void DownloadLeagueInfo(string url, Action<TallenorResult, Texture2D> result)
    {
        DownloadImage(url, result);
    }

    /// <summary>
    /// Only the head of the queue is checked each frame, so at most one callback runs per frame.
    /// </summary>
    void Update()
    {
        if (requestQueue.Count > 0)
        {
            var www = requestQueue.Peek();
            if (www.isDone)
            {
                try
                {
                    www.resultDelegate(www);
                }
                finally
                {
                    www.Dispose();

                    requestQueue.Dequeue();
                }
            }
        }
    }

    void RequestWWW(string url, Action<TallenorResult, JsonData> result)
    {
        // Callbacks get null data on every failure. A transport error gives ERR_UNKNOWN with the
        // error text. A RESULT_CODE other than 0 gives ERR_INTERNAL_SERVER with RESULT_CONTENT
        // serialized back to JSON as the message.
        requestQueue.Enqueue(new WWW2(url, (_this) =>
        {
            if (_this.error != null)
            {
                result(new TallenorResult(TallenorResult.ERROR_CODE.ERR_UNKNOWN, _this.error), null);
                return;
            }

            JsonData ack = JsonMapper.ToObject(_this.text);
            int code = (int)ack["RESULT_CODE"];
            if (code == 0)
            {
                result(new TallenorResult(TallenorResult.ERROR_CODE.ERR_COMMUNICATION_COMPLETE, String.Empty), ack["RESULT_CONTENT"]);
            }
            else
            {
                result(new TallenorResult(TallenorResult.ERROR_CODE.ERR_INTERNAL_SERVER, ack["RESULT_CONTENT"].ToJson()), null);
            }
        }));
    }

    void RequestPostWWW(string url, JsonData json, Action<TallenorResult, JsonData> result)
    {
        // The JSON body is sent as UTF-8 bytes. Reply handling matches RequestWWW, except that the
        // raw reply is also logged.
        requestQueue.Enqueue(new WWW2(url, Encoding.UTF8.GetBytes(json.ToJson()), (_this) =>
        {
            if (_this.error != null)
            {
                result(new TallenorResult(TallenorResult.ERROR_CODE.ERR_UNKNOWN, _this.error), null);
                return;
            }

            Debug.Log(_this.text);

            JsonData ack = JsonMapper.ToObject(_this.text);
            int code = (int)ack["RESULT_CODE"];
            if (code == 0)
            {
                result(new TallenorResult(TallenorResult.ERROR_CODE.ERR_COMMUNICATION_COMPLETE, String.Empty), ack["RESULT_CONTENT"]);
            }
            else
            {
                result(new TallenorResult(TallenorResult.ERROR_CODE.ERR_INTERNAL_SERVER, ack["RESULT_CONTENT"].ToJson()), null);
            }
        }));
    }

    /// <summary>
    /// Splits on '=', URL-escapes the part after the first '=' and prepends the service URL. For
    /// example, "/img?name=x" becomes ServiceURL + "/img?name=" + escaped "x". Any text after a
    /// second '=' is dropped.
    /// </summary>
    public string GetImageUrl(string leagueInfoUrl)
    {
        try
        {
            string[] pathSplited = leagueInfoUrl.Split('=');
            string encoded = WWW.EscapeURL(pathSplited[1], Encoding.ASCII);
            return Instance.ServiceURL + pathSplited[0] + "=" + encoded;
        }
        catch (Exception)
        {
            // With no '=', indexing [1] throws, so the input is appended to the service URL
            // unescaped. A null input also lands here.
            return ServiceURL + leagueInfoUrl;
        }
    }

    void DownloadImage(string url, Action<TallenorResult, Texture2D> result)
    {
        StartCoroutine(WWWProcess(url, result));
    }

    /// <summary>
    /// Coroutines run outside requestQueue, so image downloads neither wait for nor block the JSON
    /// requests.
    /// </summary>
    IEnumerator WWWProcess(string url, Action<TallenorResult, Texture2D> result)
    {
        WWW www = new WWW(url);
        yield return www;
        
        if (www.error != null)
        {
            result(new TallenorResult(TallenorResult.ERROR_CODE.ERR_UNKNOWN, www.error), null);
            yield break;
        }

        result(new TallenorResult(TallenorResult.ERROR_CODE.ERR_COMMUNICATION_COMPLETE, String.Empty), www.texture);
    }
}

public class EventNPCDataComparer : IComparer<EventLeagueNpcData>
{
    /// <summary>
    /// Orders NPCs ascending by NpcRankingPts. Nulls sort before all non-null entries, and equal
    /// points compare as 0.
    /// </summary>
    public int Compare(EventLeagueNpcData x, EventLeagueNpcData y)
    {
        if (x == null)
        {
            if (y == null) return 0;
            else return -1;
        }

        if (y == null)
            return 1;

        int result = (x.NpcRankingPts).CompareTo(y.NpcRankingPts);
        if (result != 0)
            return result;

        return 0;
    }
}
