using UnityEngine;
using System;
using System.Collections.Generic;

public class FlurryHelper : MonoBehaviour
{
	public enum eGameMode
	{

		MODE_ARCADE		= 0,
		MODE_SILVER,
		MODE_GOLD,
		MODE_SKILL_SHOP,
		MODE_COSTUME_SHOP,
		MODE_ZOMBIE,
		MODE_REGISTER,
		MODE_TRAINING,
        MODE_EVENT_LEAGUE
	};
	/// <summary>
	/// 플러리로 날릴떄는 ArcadeTeam_Stage_NPCName형식으로 날리고
	/// SaveData에 카운트 기록을 합니다.
	/// 첫 로그인 1Byte
	/// 아케이드 첫 경기 난입 
	/// </summary>

	protected static FlurryHelper _instance;
	protected readonly string eventTotalPlayTime = "TotalPlayTime";

	public static FlurryHelper instance { get { return _instance; } }

	private void Start()
	{
		Debug.Log("Flurry : Start Session");
		string key = Setting.instance.GetStringValue("/setting/flurry/api_key");
		startSession(key);
		logEvent(eventTotalPlayTime, true);
	}

	private void Awake()
	{
		_instance = this;
		PurchaseManager.sPurchaseSuccessful += OnInAppPurchase;
	}

	void OnDisable()
	{
		PurchaseManager.sPurchaseSuccessful -= OnInAppPurchase;
	}

	public void OnApplicationPause(bool pause)
	{
		if (pause == true)
		{
			endTimedEvent(eventTotalPlayTime);
			endSession();
		}
		else
		{
			logEvent(eventTotalPlayTime, true);
		}
	}

	public void OnApplicationQuit()
	{
		endTimedEvent(eventTotalPlayTime);
		endSession();
	}

	public static void OnAlarmToggle(bool toggle)
	{
		if (null == instance) return;
		Dictionary<string, string> parammeter = new Dictionary<string, string>();
		parammeter.Add("Toggle", toggle ? "ON" : "OFF");
		logEventWithParameters("ALARM_TOGGLE", parammeter, false); 
	}

	/// <summary>
	//유저 LVL,리그 달성 횟수를 모드별 2Byte * 달성 횟수
	/// </summary>
	/// 
	public static void OnSelectMode(eGameMode mode)
	{
		if (null == instance) return;
		FlurryHelper.logEvent(mode.ToString(), false);
	}

	/// <summary>
	/// 1Byte
	/// </summary>
	/// 
	public static void OnArcadeFirstMatch(string opponentName)
	{
		if (null == instance) return;
		string eventName = string.Format("Arcade_{0}", opponentName.ToUpper());
		Dictionary<string, string> parammeter = new Dictionary<string, string>();
		parammeter.Add("Level", SaveData.GetLevel().ToString());
		parammeter.Add("Achievement", GameManager.instance.achievementManager.numTotalCompletes.ToString());
		logEventWithParameters(eventName, parammeter, false); 
	}

	/// <summary>
	/// 경기한 주체별로 18개
	/// stage_npcName_Win으로 8*18만
	/// </summary>
	/// 
	public static void OnArcadeWin(int stage, string enemyName)
	{
		if (null == instance) return;
		string eventName = string.Format("Arcade_{0}_{1}_Win", stage, enemyName);
		print("OnArcadeWin Event Name : " + eventName);
		Dictionary<string, string> parammeter = new Dictionary<string, string>();
		parammeter.Add("UserLevel", SaveData.GetLevel().ToString());
		logEventWithParameters(eventName, parammeter, false); 
	}

	public static void OnArcadeLose(int stage, string enemyName)
	{
		if (null == instance) return;
		string eventName = string.Format("Arcade_{0}_{1}_Lose", stage, enemyName);
		print("OnArcadeLose Event Name : " + eventName);
		Dictionary<string, string> parammeter = new Dictionary<string, string>();
		parammeter.Add("UserLevel", SaveData.GetLevel().ToString());
		logEventWithParameters(eventName, parammeter, false); 
	}
	/// <summary>
	/// 총 몇가지나 되려나, 스킬타입별로 이름기록, 구매 스킬의 레벨별 카운트 기록, 
	///아케이드 돌파일때, 유저 레벨 기록추가(+1byte)
	/// </summary>
	/// 
	public static void OnBuySkill(SkillAttribute skill, int level)
	{
		if (null == instance) return;
        Dictionary<string, string> parammeter = new Dictionary<string, string>();
		// log skill name.
		parammeter.Add("Skill", skill.name);
		logEventWithParameters("Skill", parammeter, false);

		// log skill info to flurry.
		if (level > 1) return;
		string eventName = skill.name.ToUpper().Replace(" ", "_");
		parammeter.Clear();
		parammeter.Add("UserLevel", SaveData.GetLevel().ToString());
		parammeter.Add("Arcade", SaveData.GetUnlockedBoxerCount().ToString());
		logEventWithParameters(eventName, parammeter, false); 
	}

	//아이템 종류별 이름을 아이템으로 기록
	public static void OnBuyItem(string name, bool first)
	{
		if (null == instance) return;
        Dictionary<string, string> parammeter = new Dictionary<string, string>();
        // log item name.
        parammeter.Clear();
		parammeter.Add("Name", name);
		logEventWithParameters("Item", parammeter, false);

        // log item info to flurry.
        parammeter.Clear();
        parammeter.Add("Level", SaveData.GetLevel().ToString());
		string eventName = string.Format("ITEM_{0}", name.ToUpper().Replace(" ", "_"));
        logEventWithParameters(eventName, parammeter, false); 
    }

	/// <summary>
	/// //리그 종류마다 열리면, 유저 LVL기록
	/// </summary>

	public static void OnLeagueUnlocked(string leagueName)
	{
		if (null == instance) return;
		Dictionary<string, string> parammeter = new Dictionary<string, string>();
		parammeter.Add("Level", SaveData.GetLevel().ToString());
		string eventName = string.Format("{0}_open", leagueName);
		logEventWithParameters(eventName, parammeter, false);
	}

	private static string MakeLeagueEventString(string leagueId, int leagueLevel)
	{
		string eventName = string.Empty;
		if (leagueId == "SilverLeague")
			eventName = "Amateur_";
		else
			eventName = "Pro_";

		switch (leagueLevel)
		{
		case 0:
			eventName += "Silver";
			break;
		case 1:
			eventName += "Gold";
			break;
		default:
			eventName += "Dia";
			break;
		}
		return eventName;
	}

	/// <summary>
	/// //리그별로, 부커정보별 각 리그 포기의 카운터만 해주면될덧
	/// </summary>
	public static void OnLeagueAbandon(string leagueName, int leagueLevel)
	{
		Dictionary<string, string> parammeter = new Dictionary<string, string>();
		string eventName = string.Format("{0}_Abandon", MakeLeagueEventString(leagueName, leagueLevel));
		parammeter.Add("UserLevel", SaveData.GetLevel().ToString());
		logEventWithParameters(eventName, parammeter, false);
	}

	//여기서는 총 횟수만 기록하면되고
	public static void OnLeagueStart(string leagueName, int leagueLevel)
	{
		Dictionary<string, string> parammeter = new Dictionary<string, string>();
		string eventName = string.Format("{0}_Start", MakeLeagueEventString(leagueName, leagueLevel));
		parammeter.Add("UserLevel", SaveData.GetLevel().ToString());
		logEventWithParameters(eventName, parammeter, false);
	}

    public static void OnEventLeagueStart(string LeagueId, string DiffId)
    {
        Dictionary<string, string> parammeter = new Dictionary<string, string>();
        parammeter.Add("LeagueID", LeagueId);
        parammeter.Add("DifficultID", DiffId);
        parammeter.Add("UserLevel", SaveData.GetLevel().ToString());
        logEventWithParameters("EVENT_LEAGUE_START", parammeter, false);
    }

	/// <summary>
	/// //기록되는 리그 정보별 리그상위 몇프로인지랑~
	///리그 정보별 숫자로 기록, 리그챔피언은 총수치만   OnLeagueChampion이랜 친구 만들어..
	/// </summary>
	public static void OnLeagueEnd(string leagueName, int leagueLevel, int ranking)
	{
		Dictionary<string, string> parammeter = new Dictionary<string, string>();
		string eventName = string.Format("{0}_Finish", MakeLeagueEventString(leagueName, leagueLevel));
		parammeter.Add("UserLevel", SaveData.GetLevel().ToString());
		logEventWithParameters(eventName, parammeter, false);

		string champKey = string.Format("Flurry/LeagueChampion/{0}", leagueName);
		if (1 < ranking || 0 < SaveData.GetEventCount(champKey)) return;
		eventName = string.Format("{0}_Win1", MakeLeagueEventString(leagueName, leagueLevel));
		parammeter.Clear();
		parammeter.Add("UserLevel", SaveData.GetLevel().ToString());
		logEventWithParameters(eventName, parammeter, false);
		SaveData.SetEventCount(champKey, 1);
	}

	//유저 LV 만렙기록해놓을껀데 만렙일경우랑 아닐경우 레벨업별 스탯분배도 다른걸 어떻게보지.
	public static void OnLevelUp()
	{
		if (null == instance) return;

		int currentLv = SaveData.GetLevel();			
		Dictionary<string, string> parammeter = new Dictionary<string, string>();
		parammeter.Add("Level", currentLv.ToString());
		logEventWithParameters("Level", parammeter, false);

		// check from level 1 to 30.
		if (currentLv > 30) return;

		string eventName = string.Format("Level_{0}", currentLv.ToString("00"));
		StatUpgradeInfo info = new StatUpgradeInfo();
		ShopData.ApplyItemEffect(info, SaveData.GetWearingItems());
		int skillPoint = GameManager.instance.skillManager.totalLevel;
		int trainingPoint = SaveData.GetUpgrade().GetTotalPoint();
		int equipmentPoint = info.GetTotalPoint();
		
		parammeter.Clear();
		parammeter.Add("Training", trainingPoint.ToString());
		parammeter.Add("Skill", skillPoint.ToString());
		parammeter.Add("Equipment", equipmentPoint.ToString());
		logEventWithParameters(eventName, parammeter, false);
	}

	//비활 제외하고 8종류 써면되
	public static void OnTraining(string name)
	{
		if (null == instance) return;
		Dictionary<string, string> parammeter = new Dictionary<string, string>();
		parammeter.Add("Name", name);
		logEventWithParameters("Train", parammeter, false);
	}

	//인앱 상품이 십이종류여? n바이트냐

	public void OnInAppPurchase(PurchaseItemData item)
	{
		Dictionary<string, string> parammeter = new Dictionary<string, string>();
		parammeter.Add("Level", SaveData.GetLevel().ToString());
		logEventWithParameters(item.identifier, parammeter, false);
	}

	/// <summary>
	/// //뽑기 화면 들어간 유저 카운팅
	/// </summary>
	 
	public static void OnGachaEnter()
	{
		if (null == instance) return;
		Dictionary<string, string> parammeter = new Dictionary<string, string>();
		parammeter.Add("UserLevel", SaveData.GetLevel().ToString());
		logEventWithParameters("Capsule_Enter", parammeter, false);
	}

	/// <summary>
	/// /가차 종류별 카운트 정보 기록함 가격도 기록ㅇㅇ ㅡ가차 몇개 뽑았는지
	/// </summary>
	/// <param name="gachaPrice"></param>
	/// <param name="shopId"></param>
	public static void OnBuyGachaCapsule(int gachaPrice, string shopId)
	{
		if (null == instance) return;
		string eventName = string.Format("{0}_{1}", shopId, gachaPrice);
		Dictionary<string, string> parammeter = new Dictionary<string, string>();
		parammeter.Add("Name", eventName);
		logEventWithParameters("Capsule_Detail", parammeter, false);
	}


	public static void OnBuyEventLeagueTerm(string difficult_id, int price)
	{
		if (null == instance) return;
		Dictionary<string, string> parammeter = new Dictionary<string, string>();
		parammeter.Add("DifficultID", difficult_id);
		parammeter.Add("Price", price.ToString());
		logEventWithParameters("EVENT_LEAGUE_BUY_TERM_SKIP", parammeter, false);
	}

	public static void OnEventLeaguePlay(string difficult_id, string npc_id)
	{
		if (null == instance) return;
		Dictionary<string, string> parammeter = new Dictionary<string, string>();
		parammeter.Add("DifficultID", difficult_id);
		parammeter.Add("Npc", npc_id);
		logEventWithParameters("EVENT_LEAGUE_PLAY_TIMES", parammeter, false);
	}

	public static void OnEventLeagueReward(string event_id, string reward_type, int rewardValue)
	{
		if (null == instance) return;
		Dictionary<string, string> parammeter = new Dictionary<string, string>();

		string rvString = string.Format("{0}:{1}", reward_type, rewardValue);
		string key = string.Format("{0}{1}", "Rewards_", event_id);
		parammeter.Add(key, rvString);
		logEventWithParameters("EVENT_LEAGUE_REWARD", parammeter, false);
	}

	public static void OnEventLeagueTotalScore(string event_id, int score)
	{
		if (null == instance) return;
		Dictionary<string, string> parammeter = new Dictionary<string, string>();
		string key = string.Format("{0}{1}", "ID_", event_id);
		parammeter.Add(key, score.ToString());
		logEventWithParameters("EVENT_LEAGUE_TOTAL_SCORE", parammeter, false);
	}

	public static void startSession(string apiKey)
	{
	#if UNITY_ANDROID
		FlurryAndroid.onStartSession(apiKey);
	#elif UNITY_IPHONE
		FlurryIOS.onStartSession(apiKey);
	#endif
	}


	public static void endSession()
	{
	#if UNITY_ANDROID
		FlurryAndroid.onEndSession();
	#elif UNITY_IPHONE
		FlurryIOS.onEndSession();
	#endif
	}


	public static void logEvent(string eventName, bool isTimed)
	{
	#if UNITY_ANDROID
		FlurryAndroid.logEvent(eventName, isTimed);
	#elif UNITY_IPHONE
		FlurryIOS.logEvent(eventName, isTimed);
	#endif
	}


	public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
	#if UNITY_ANDROID
		FlurryAndroid.logEvent(eventName, parameters, isTimed);
	#elif UNITY_IPHONE
		FlurryIOS.logEvent(eventName, parameters, isTimed);
	#endif
	}


	public static void endTimedEvent(string eventName)
	{
	#if UNITY_ANDROID
		FlurryAndroid.endTimedEvent(eventName);
	#elif UNITY_IPHONE
		FlurryIOS.endTimedEvent(eventName);
	#endif
	}

	public static void endTimedEvent(string eventName, Dictionary<string, string> parameters)
	{
#if UNITY_ANDROID
		FlurryAndroid.endTimedEvent(eventName);
#elif UNITY_IPHONE
		FlurryIOS.endTimedEvent(eventName);
#endif
	}
}
