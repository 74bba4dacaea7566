/*
 * Plain data classes that LitJson fills from the event league response: each JsonAttrib name
 * matches a key in the JSON. A league holds its period, name, info URL, a list of clear rewards
 * and a list of difficulty levels. Each difficulty holds its own NPC list, a term length in
 * seconds and a skip price. The ToString overrides build text dumps for logging.
 */
using MaldivesUnity.LitJson;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

public class EventLeagueData
{
    public EventLeagueData()
    {
    }

    [JsonAttrib(Name = "LeagueID")]
    public String LeagueID { get; set; }

    [JsonAttrib(Name = "LeagueStartTime")]
    public DateTime LeagueStartTime { get; set; }

    [JsonAttrib(Name = "LeagueEndTime")]
    public DateTime LeagueEndTime { get; set; }

    [JsonAttrib(Name = "LeagueName")]
    public String LeagueName { get; set; }

    [JsonAttrib(Name = "LeagueInfoUrl")]
    public String LeagueInfoUrl { get; set; }

    [JsonAttrib(Name = "LeagueClearReward")]
    public List<EventLeagueRewardData> LeagueClearReward { get; set; }

    [JsonAttrib(Name = "LeagueDifficultData")]
    public List<EventLeagueDifficultData> LeagueDifficultData { get; set; }

    /// <summary>
    /// Both LeagueClearReward and LeagueDifficultData must be non-null, since foreach over a null
    /// list throws. Rewards get a newline after each one. Difficulty entries are joined with no
    /// separator and rely on their own trailing newlines.
    /// </summary>
    public override string ToString()
    {
        string str = string.Format("LeagueID : {0}\n"
            + "LeagueStartTime : {1}\n"
            + "LeagueEndTime : {2}\n"
            + "LeagueName : {3}\n",
            LeagueID, LeagueStartTime, LeagueEndTime, LeagueName);

        string str1 = string.Empty;
        foreach (var v in LeagueClearReward)
        {
            str1 += v.ToString() + "\n";
        }

        string str2 = string.Empty;
        foreach (var v in LeagueDifficultData)
        {
            str2 += v.ToString();
        }

        return str + "\n" + str1 + "\n" + str2;
    }
}

public class EventLeagueDifficultData
{
    public EventLeagueDifficultData()
    {
    }

    /// <summary>
    /// The JSON key "DiffID" maps onto the property spelled DIffID, so the key, not the property
    /// name, is what must match the server.
    /// </summary>
    [JsonAttrib(Name = "DiffID")]
    public string DIffID { get; set; }

    [JsonAttrib(Name = "DiffName")]
    public string DiffName { get; set; }

    [JsonAttrib(Name = "ClearReward")]
    public string ClearReward { get; set; }

    [JsonAttrib(Name = "NpcDatas")]
    public List<EventLeagueNpcData> NpcDatas { get; set; }

    [JsonAttrib(Name = "LeagueTermSecs")]
    public double LeagueTermSecs { get; set; }

    [JsonAttrib(Name = "LeagueTermSkipPrice")]
    public int LeagueTermSkipPrice { get; set; }

    /// <summary>
    /// NpcDatas must be non-null. Each NPC line ends in a newline, so consecutive difficulties stay
    /// on separate lines when the league's ToString joins them.
    /// </summary>
    public override string ToString()
    {
        string str = string.Format("DiffName : {0}\nClearReward : {1}\n", DiffName, ClearReward);
        string str1 = string.Empty;
        foreach (var npcData in NpcDatas)
        {
            str1 += npcData.ToString() + "\n";
        }
        return str + str1;
    }
}
