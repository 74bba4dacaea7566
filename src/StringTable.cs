/*
 * Loads a table of localized UI strings keyed by the StringId enum and serves them by id or by id
 * name, as a Unity component that publishes itself in a static _instance. Refresh picks a
 * language, clears _items and fills it from one of two sources. In play mode it tries a
 * per-language binary resource first. Otherwise, or if the binary read recorded an exception in
 * lastError, it parses the XML text asset and keeps only the current language's SubItem text for
 * each Item, then expands [StringIdName] tags inside the values. GetItem loads the default
 * language on first use if nothing is loaded yet and returns errorString for ids with no entry.
 * Awake (run in play and edit mode) and OnDrawGizmos (edit mode only) set the instance and trigger
 * loading.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// ExecuteInEditMode on the next line lets Awake and OnDrawGizmos run in the editor, where
/// Application.isPlaying is false; Refresh and OnDrawGizmos both branch on that flag, so editor
/// sessions always read the XML asset.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
public class StringTable : MonoBehaviour {

    /// <summary>
    /// Assigned by Awake and, in edit mode, by OnDrawGizmos; when several StringTable components
    /// exist, whichever ran last is the shared one. Read through the instance property, which gives
    /// null until one of them has run.
    /// </summary>
    public static StringTable _instance;

    /// <summary>
    /// XML source asset, assigned in the inspector. LoadFromXml parses its text, and its asset name
    /// also becomes the folder that holds the binary files: an asset named StringTable loaded as
    /// ko_KR is looked up as Strings/StringTable/ko_KR. Both loaders dereference it, so it must be
    /// set before any Refresh.
    /// </summary>
    public TextAsset _stringTableText;

    // MARK - StringTable Language
    public enum LangId {
        en_US = 0,
        ko_KR,
        ja_JP,
        zh_CN,
        zh_TW,

        /// <summary>
        /// Count (5) is not a language: _currLangId starts at it to mean nothing has been loaded,
        /// and GetItem checks for it to trigger the first Refresh.
        /// </summary>
        Count
    };

    /// <summary>
    /// Serialized, but Awake overwrites it with the language derived from
    /// MaldivesBinding.systemLanguage. In edit mode, changing it afterwards makes OnDrawGizmos
    /// reload, because the value then differs from _currLangId.
    /// </summary>
    public LangId _defaultLangId;
    /// <summary>
    /// Language whose strings are currently in _items. Refresh sets it before loading, so
    /// ParserItem and the binary path both select data by it.
    /// </summary>
    protected LangId _currLangId = LangId.Count;
    /// <summary>
    /// Reports Count until the first Refresh, so callers can tell whether any table is loaded.
    /// </summary>
    public LangId curLangId {
        get {
            return _currLangId;
        }
    }
    
	/// <summary>
	/// Returns the name of Unity's SystemLanguage value, such as English or Korean, and logs it on
	/// every call. These names are not LangId names like ko_KR, and GetDefaultLangFromSystemLang
	/// does not use this method; it reads MaldivesBinding.systemLanguage instead.
	/// </summary>
	public string GetLocaleLanguage()
	{
        string retStr = Application.systemLanguage.ToString();

        Debug.Log("System Language : " + retStr);
		return retStr;
	}


    // MARK - StringId
    public enum StringId {
        /// <summary>
        /// Null is 0, the default of any unset StringId field, and the first value ParseStringTags
        /// visits.
        /// </summary>
        Null = 0,
        Test1 = 1,

        //COMMON
        Common_ProposePaidVer = 1000,
        Common_BackToTitle = 1001,
        Common_QuitGame = 1002,
        Common_InPreparation = 1003,
        Common_NeedTstoreClient = 1004,
        Common_SelectSkill_Untrained = 1005,
        Common_Popup_EnableGameCenter = 1006,
        Common_PlayerRegisterSuccess = 1007,
        Common_PlayerRegister = 1008,
        Common_QuitMatch = 1009,
        Common_GiftMessage = 1010,
        Common_GameMoneyName = 1011,
        Common_GameCashName = 1012,
        Common_GiftError = 1013,
        Common_PurchaseCracked = 1014,
        Common_LeaveWarning = 1015,
        Common_CantMakePayments = 1016,
        Common_ReadyContents = 1017,
        Common_DateTimeFmt = 1018,
        Common_GameName = 1019,
        Common_UpgradeName = 1020,
        //GAME CENTER
        GameCenter_NotAuthenticated = 1100,
        GameCenter_AuthenticatingNow = 1101,
        GameCenter_NotEnabled = 1102,

        //STATUS NAME
        Status_Health = 1200,
        Status_Mental = 1201,
        Status_Jab = 1202,
        Status_Hook = 1203,
        Status_Uppercut = 1204,

        //ARCADE
        InGame_WeavingSucces = 1300,
        InGame_WeavingFail = 1301,
        InGame_Point = 1302,
        InGame_TimeBonusScore = 1303,

        //EXHIBITION
        Exhibition_UnlockCondition_Desc = 2000,
        Exhibition_UnlockCondition_ItemDesc = 2001,
        Exhibition_LockedBoxer = 2002,
        Exhibition_BoxerUnlocked = 2003,
        Exhibition_ClearAll = 2004,

        //WORLDSERIES
        WorldSeries_AbandonWarning = 3000,
        WorldSeries_LockedLeague = 3001,
        WorldSeries_LeagueUnlocked = 3002,
        WorldSeries_WinningPrize = 3003,
        WorldSeries_PrizeDesc = 3004,
        WorldSeries_StartNew = 3005,
        WorldSeries_Continue = 3006,
        WorldSeries_CureFull = 3100,
        WorldSeries_CureNoMoney = 3101,
        WorldSeries_CureFee = 3102,
        WorldSeries_CureEffect = 3103,
        WorldSeries_Cure_PopupTitle = 3104,
        WorldSeries_CureWarning = 3105,
        WorldSeries_LockedLevel = 3106,
        WorldSeries_LeagueRecord = 3107,

        //MISSION
        WorldSeries_MissionDesc = 3200,
        WorldSeries_MissionName_Perfect = 3201,
        WorldSeries_MissionName_CounterFinishHook = 3202,
        WorldSeries_MissionName_CounterFinishUppercut = 3203,
        WorldSeries_MissionName_NoDown = 3204,
        WorldSeries_MissionName_NoGroggy = 3205,
        WorldSeries_MissionName_KORound1 = 3206,
        WorldSeries_MissionName_NoJab = 3207,
        WorldSeries_MissionName_NoHook = 3208,
        WorldSeries_MissionName_NoUppercut = 3209,
        WorldSeries_MissionName_KORound2 = 3210,
        WorldSeries_MissionName_KORound3 = 3211,

        //LEAGUE NAME
        WorldSeries_LeagueNames = 3300,
        WorldSeries_LeagueName_01 = 3301,
        WorldSeries_LeagueName_02 = 3302,

        //LEVEL
        WorldSeries_LeagueLevel_01 = 3400,
        WorldSeries_LeagueLevel_02 = 3401,
        WorldSeries_LeagueLevel_03 = 3402,
        
        //ACHIEVEMENT
        Achievement_Desc_Cure = 3403,
        Achievement_Name_Cure_01 = 3404,
        Achievement_Name_Cure_02 = 3405,
        Achievement_Name_Cure_03 = 3406,
        Achievement_Name_Cure_04 = 3407,
        Achievement_Desc_Hook = 3408,
        Achievement_Name_Hook_01 = 3409,
        Achievement_Name_Hook_02 = 3410,
        Achievement_Name_Hook_03 = 3411,
        Achievement_Name_Hook_04 = 3412,
        Achievement_Name_Hook_05 = 3413,
        Achievement_Desc_Jab = 3414,
        Achievement_Name_Jab_01 = 3415,
        Achievement_Name_Jab_02 = 3416,
        Achievement_Name_Jab_03 = 3417,
        Achievement_Name_Jab_04 = 3418,
        Achievement_Name_Jab_05 = 3419,
        Achievement_Desc_KoWin = 3420,
        Achievement_Name_KoWin_01 = 3421,
        Achievement_Name_KoWin_02 = 3422,
        Achievement_Name_KoWin_03 = 3423,
        Achievement_Name_KoWin_04 = 3424,
        Achievement_Name_KoWin_05 = 3425,
        Achievement_Desc_GoldLeaguePlay = 3426,
        Achievement_Name_GoldLeaguePlay_01 = 3427,
        Achievement_Name_GoldLeaguePlay_02 = 3428,
        Achievement_Name_GoldLeaguePlay_03 = 3429,
        Achievement_Name_GoldLeaguePlay_04 = 3430,
        Achievement_Desc_GoldLeagueWin = 3431,
        Achievement_Name_GoldLeagueWin_01 = 3432,
        Achievement_Name_GoldLeagueWin_02 = 3433,
        Achievement_Name_GoldLeagueWin_03 = 3434,
        Achievement_Name_GoldLeagueWin_04 = 3435,
        Achievement_Desc_Lose = 3436,
        Achievement_Name_Lose_01 = 3437,
        Achievement_Name_Lose_02 = 3438,
        Achievement_Name_Lose_03 = 3439,
        Achievement_Name_Lose_04 = 3440,
        Achievement_Desc_NewBoxer = 3441,
        Achievement_Name_NewBoxer_01 = 3442,
        Achievement_Name_NewBoxer_02 = 3443,
        Achievement_Desc_PerfectWin = 3444,
        Achievement_Name_PerfectWin_01 = 3445,
        Achievement_Name_PerfectWin_02 = 3446,
        Achievement_Name_PerfectWin_03 = 3447,
        Achievement_Name_PerfectWin_04 = 3448,
        Achievement_Name_PerfectWin_05 = 3449,
        Achievement_Name_PerfectWin_06 = 3450,
        Achievement_Desc_Uppercut = 3451,
        Achievement_Name_Uppercut_01 = 3452,
        Achievement_Name_Uppercut_02 = 3453,
        Achievement_Name_Uppercut_03 = 3454,
        Achievement_Name_Uppercut_04 = 3455,
        Achievement_Name_Uppercut_05 = 3456,
        Achievement_Name_GoldLeagueWin_05 = 3457,
        Achievement_Desc_Samurai = 3458,
        Achievement_Name_Samurai = 3459,
        Achievement_Desc_MuayThaiFighter = 3460,
        Achievement_Name_MuayThaiFighter = 3461,
        Achievement_Desc_Captain = 3462,
        Achievement_Name_Captain = 3463,
        Achievement_Desc_Chuno = 3464,
        Achievement_Name_Chuno = 3465,
        Achievement_Desc_SilverLeaguePlay = 3466,
        Achievement_Name_SilverLeaguePlay_01 = 3467,
        Achievement_Name_SilverLeaguePlay_02 = 3468,
        Achievement_Desc_SilverLeagueWin = 3469,
        Achievement_Name_SilverLeagueWin_01 = 3470,
        Achievement_Name_SilverLeagueWin_02 = 3471,
        Achievement_Desc_GraveyardScore = 3472,
        Achievement_Name_GraveyardScore_01 = 3473,
        Achievement_Name_GraveyardScore_02 = 3474,
        Achievement_Name_GraveyardScore_03 = 3475,
        Achievement_Name_GraveyardScore_04 = 3476,
        Achievement_Name_GraveyardScore_05 = 3477,
        Achievement_Desc_Defeat_Jones = 3478,
        Achievement_Name_Defeat_Jones = 3479,
        Achievement_Desc_Defeat_TTOO = 3480,
        Achievement_Name_Defeat_TTOO = 3481,
        Achievement_Desc_Defeat_Pierre = 3482,
        Achievement_Name_Defeat_Pierre = 3483,
        Achievement_Desc_Defeat_Acosta = 3484,
        Achievement_Name_Defeat_Acosta = 3485,
        Achievement_Desc_Defeat_MrBrooklyn = 3486,
        Achievement_Name_Defeat_MrBrooklyn = 3487,
        Achievement_Desc_Defeat_Raen = 3488,
        Achievement_Name_Defeat_Raen = 3489,
        Achievement_Desc_Defeat_Luis = 3490,
        Achievement_Name_Defeat_Luis = 3491,
        Achievement_Desc_Defeat_PoYuan = 3492,
        Achievement_Name_Defeat_PoYuan = 3493,
        Achievement_Desc_Defeat_Haye = 3494,
        Achievement_Name_Defeat_Haye = 3495,
        Achievement_Desc_Defeat_Marquez = 3496,
        Achievement_Name_Defeat_Marquez = 3497,
        Achievement_Desc_Defeat_Uchiyama = 3498,
        Achievement_Name_Defeat_Uchiyama = 3499,
        Achievement_Desc_Defeat_Phoenix = 3500,
        Achievement_Name_Defeat_Phoenix = 3501,
        Achievement_Desc_Defeat_JungGu = 3502,
        Achievement_Name_Defeat_JungGu = 3503,
        Achievement_Desc_Defeat_Tyson = 3504,
        Achievement_Name_Defeat_Tyson = 3505,
        Achievement_Desc_Defeat_Tiger = 3506,
        Achievement_Name_Defeat_Tiger = 3507,
        Achievement_Desc_Defeat_Alabama = 3508,
        Achievement_Name_Defeat_Alabama = 3509,
        Achievement_Desc_Defeat_Jack = 3510,
        Achievement_Name_Defeat_Jack = 3511,
        Achievement_Desc_Defeat_GhostPirate = 3512,
        Achievement_Name_Defeat_GhostPirate = 3513,
        Achievement_Desc_Defeat_Lee = 3514,
        Achievement_Name_Defeat_Lee = 3515,
        Achievement_Desc_Defeat_MuscleRotten = 3516,
        Achievement_Name_Defeat_MuscleRotten = 3517,
        Achievement_Desc_Defeat_Knight = 3518,
        Achievement_Name_Defeat_Knight = 3519,
        Achievement_Desc_Defeat_ROBO = 3520,
        Achievement_Name_Defeat_ROBO = 3521,
        Achievement_Desc_CompleteGrade_Jones = 3522,
        Achievement_Name_CompleteGrade_Jones = 3523,
        Achievement_Desc_CompleteGrade_TTOO = 3524,
        Achievement_Name_CompleteGrade_TTOO = 3525,
        Achievement_Desc_CompleteGrade_Pierre = 3526,
        Achievement_Name_CompleteGrade_Pierre = 3527,
        Achievement_Desc_CompleteGrade_Acosta = 3528,
        Achievement_Name_CompleteGrade_Acosta = 3529,
        Achievement_Desc_CompleteGrade_MrBrooklyn = 3530,
        Achievement_Name_CompleteGrade_MrBrooklyn = 3531,
        Achievement_Desc_CompleteGrade_Raen = 3532,
        Achievement_Name_CompleteGrade_Raen = 3533,
        Achievement_Desc_CompleteGrade_Luis = 3534,
        Achievement_Name_CompleteGrade_Luis = 3535,
        Achievement_Desc_CompleteGrade_PoYuan = 3536,
        Achievement_Name_CompleteGrade_PoYuan = 3537,
        Achievement_Desc_CompleteGrade_Haye = 3538,
        Achievement_Name_CompleteGrade_Haye = 3539,
        Achievement_Desc_CompleteGrade_Marquez = 3540,
        Achievement_Name_CompleteGrade_Marquez = 3541,
        Achievement_Desc_CompleteGrade_Uchiyama = 3542,
        Achievement_Name_CompleteGrade_Uchiyama = 3543,
        Achievement_Desc_CompleteGrade_Phoenix = 3544,
        Achievement_Name_CompleteGrade_Phoenix = 3545,
        Achievement_Desc_CompleteGrade_JungGu = 3546,
        Achievement_Name_CompleteGrade_JungGu = 3547,
        Achievement_Desc_CompleteGrade_Tyson = 3548,
        Achievement_Name_CompleteGrade_Tyson = 3549,
        Achievement_Desc_CompleteGrade_Tiger = 3550,
        Achievement_Name_CompleteGrade_Tiger = 3551,
        Achievement_Desc_CompleteGrade_Alabama = 3552,
        Achievement_Name_CompleteGrade_Alabama = 3553,
        Achievement_Desc_CompleteGrade_Jack = 3554,
        Achievement_Name_CompleteGrade_Jack = 3555,
        Achievement_Desc_CompleteGrade_GhostPirate = 3556,
        Achievement_Name_CompleteGrade_GhostPirate = 3557,
        Achievement_Desc_CompleteGrade_Lee = 3558,
        Achievement_Name_CompleteGrade_Lee = 3559,
        Achievement_Desc_CompleteGrade_MuscleRotten = 3560,
        Achievement_Name_CompleteGrade_MuscleRotten = 3561,
        Achievement_Desc_CompleteGrade_Knight = 3562,
        Achievement_Name_CompleteGrade_Knight = 3563,
        Achievement_Desc_CompleteGrade_ROBO = 3564,
        Achievement_Name_CompleteGrade_ROBO =  3565,


        //SHOP
        Shop_Success = 4000,
        Shop_AlreadyPurchased = 4001,
        Shop_NotEnoughMoney = 4002,
        Shop_NotEnoughMoney_FreeVer = 4003,
        Shop_NotAvailableItem = 4004,

        Shop_InAppPurchase_Waiting = 4100,
        Shop_InAppPurchase_Success = 4101,
        Shop_GetCoins = 4102,

        Shop_ItemLevelLmit = 4103,
        Shop_NotEnoughCash = 4104,

        Shop_Skill_MaxLevel = 4105,
        Shop_Skill_StatusLimit = 4106,
        Shop_DuplicatedSetItem = 4107,
        Shop_SetOnly = 4108,
        
        Shop_SetOnly_POP_Desc = 4109,
        Shop_SetItem_Recommend = 4110,
        Shop_SetItem_JustPart_Popup = 4111,

        Shop_InAppPurchase_Fail = 4112,
        Shop_MaxLevelLimit = 4113,
        //SalesEvent
        SaleEvent_Desc = 4200,
        SaleEvent_Popup_Title = 4201,
        SaleEvent_Popup_Title_01 = 4202,
        SaleEvent_Popup_Msg = 4300,
        SaleEvent_Popup_Msg_01 = 4301,

        //TRAINING
        Training_LimitOver = 5000,
        Training_TotalLimitOver = 5001,
        Training_NotAvailable = 5002,

        //POPUP
        POP_AttributeUpgrade_Title = 5003,
        POP_AttributeUpgrade_Succession = 5004,
        Training_Price_LimitOver = 5005,

        //SKILL
        Skill_Require = 5100,
        Skill_RequireAll = 5101,
        Skill_Unlock_Title =5102,

        //ITEM
        Item_Require = 5200,
        Item_Popup_RunOut = 5201,
        Item_BoostTypeName_COIN = 5202,
        Item_BoostTypeName_XP = 5203,

        //REGISTRY
        Register_Success = 6000,
        Register_NoName = 6001,
        Register_ConflictName = 6002,
        Register_DeletePopup = 6003,
        Register_DeleteSuccess = 6004,

        Register_LimitMaxCount = 6005,
        Register_Confirm = 6006,
        Register_ConfirmForFree = 6007,

        //ONLINE
        Online_Disconnected = 7000,
        Online_ServerConnectFail = 7001,
        Online_WrongVersion = 7002,
        Online_InvalidFormatID = 7003,
        Online_TooShortID = 7004,
        Online_TooLongID = 7005,
        Online_InternalError = 7006,
        Online_UnknownError = 7007,

        //LOGIN
        Online_Login = 7100,
        Online_Login_PopupTitle = 7101,
        Online_Login_NoID = 7102,
        Online_Login_InvalidIDPW = 7103,
        Online_Login_AlreadyLogin = 7104,
        Online_Login_Warning = 7105,

        //JOIN
        Online_JoinFail_PopupTitle = 7200,
        Online_Join_Waiting_PopupTitle = 7201,
        Online_Join_Waiting = 7202,
        Online_Join_AlreadyLogin = 7203,
        Online_Join_InternalError = 7204,
        Online_Join_UnknownError = 7205,

        Online_Join_Waiting_NoReply = 7206,

        //ONLINE GAMEPLAY
        Online_Gameplay_Waiting = 7300,
        Online_Gameplay_Disconnected = 7301,

        Online_Gameplay_NoReply = 7302,

        Online_Gameplay_Exit_NoResponse = 7303,
        Online_Gameplay_Exit_Disconnected = 7304,

        //ADD RIVAL
        Online_AddRival_PopupTitle = 7400,
        Online_AddRival_Waiting = 7401,

        Online_AddRival_Success = 7402,
        Online_AddRival_MySelf = 7403,
        Online_AddRival_AlreadyAdded = 7404,
        Online_AddRival_UnknownID = 7405,
        Online_AddRival_MaxRivalLimit = 7406,
        Online_AddRival_InternalError = 7407,

        //MATCH
        Online_MatchRequest = 7500,
        Online_MatchRequest_ApplyLeftTime = 7501,

        Online_MatchReady_UserExit = 7600,
        Online_MatchReqdy_Disconnected = 7601,

        //QUICKMATCH
        Online_QuickMatch_Waiting = 7700,
        Online_QuickMatch_PopupTitle = 7701,
        Online_QuickMatch_NoPlayer = 7702,

        //DELRIVAL
        Online_DelRival_PopupTitle = 7800,
        Online_DelRival_Waiting = 7801,
        Online_DelRival_Success = 7802,
        Online_DelRival_UnknownID = 7803,

        //RIVAL MATCH
        Online_RivalMatch_PopupTitle = 7900,
        Online_RivalMatch_Waiting = 7901,
        Online_RivalMatch_Refused = 7902,
        Online_RivalMatch_Playing = 7903,
        Online_RivalMatch_Disconnected = 7904,
        Online_RivalMatch_Canceled = 7905,
        Online_RivalMatch_NoReply = 7906,


        //GAME TIP
        Loading_GameTip001 = 9000,
        Loading_GameTip002 = 9001,
        Loading_GameTip003 = 9002,
        Loading_GameTip004 = 9003,
        Loading_GameTip005 = 9004,
        Loading_GameTip006 = 9005,
        Loading_GameTip007 = 9006,
        Loading_GameTip008 = 9007,
        Loading_Loading = 9008,
        Loading_Description = 9009,
        Loading_GameTip009 = 9010,
        Loading_GameTip010 = 9011,
        Loading_Game_Caution = 9012,

        //MENU UI
        Menu_Main_Play = 10000,
        Menu_Main_Shop = 10001,
        Menu_Main_Stats = 10002,
        Menu_Main_Option = 10003,
        Menu_Main_Play_MatchUp = 10004,
        Menu_Main_Play_Career = 10005,
        Menu_Main_Play_Exhibition = 10006,
        Menu_Main_Play_BoxerRegistration = 10007,
        Menu_Main_Option_BGM = 10008,
        Menu_Main_Option_Sound = 10009,
        Menu_Main_Option_Vibration = 10010,
        Menu_Main_Option_Tutorial = 10011,
        Menu_Main_NewBoxer_PickPhoto = 10012,
        Menu_Main_NewBoxer_Preview = 10013,
        Menu_Main_NewBoxer_Registration = 10014,
        Menu_Main_NewBoxer_Description = 10015,
        Menu_Main_NewBoxer_Fee = 10016,
        Menu_Main_NewBoxer_Name = 10017,
        Menu_Main_NewBoxer_Analyzing = 10018,
        Menu_Main_NewBoxer_SignUp = 10019,
        Menu_Main_NewBoxer_FillID = 10020,
        Menu_Main_NewBoxer_AddRival = 10021,
        Menu_Main_NewBoxer_FillRivalID = 10022,
        Menu_Main_NewBoxer_Rotate = 10023,
        Menu_Main_NewBoxer_Scale = 10024,
        Menu_Main_TXT_Play = 10025,
        Menu_Main_TXT_MainMenu = 10026,
        Menu_Main_TXT_NewBoxer = 10027,

        //BOXING TUTORIAL
        Tuto_Tips_Description =  10028,
        Tuto_Tips_Tip01 = 10029,
        Tuto_Tips_Tip02 = 10030,
        Tuto_Tips_GoodLuck = 10031,
        Tuto_Block = 10032,
        Tuto_LeftHook = 10033,
        Tuto_LeftJab = 10034,
        Tuto_LeftUppercut = 10035,
        Tuto_LeftWeaving = 10036,
        Tuto_RightHook = 10037,
        Tuto_RightJab = 10038,
        Tuto_RightUppercut = 10039,
        Tuto_RightWeaving = 10040,

        //COUNTRY
        PopUP_SelectCountry = 10041,
        Menu_Main_LeagueSelect = 10042,
        Menu_Main_TXT_Option = 10043,

        //GAMEPLAY START MENU CONTENTS
        InGame_SelectStrategy = 10044,
        InGame_MissionName = 10045,
        Menu_Next = 10046,
        Menu_Training = 10047,
        Menu_FindMatch = 10048,
        Menu_RivalMatch = 10049,
        Menu_YourRivals = 10050,
        Menu_GetCoinsDes = 10051,
        Menu_GetCoins_10000 = 10052,
        Menu_GetCoins_31000 = 10053,
        Menu_GetCoins_52000 = 10054,
        Menu_FreeToFull = 10055,
        Menu_Achievement = 10056,
        Menu_AchievementRate = 10057,
        Menu_AchievementListRate = 10058,
        Menu_AchievementListName = 10059,
        Menu_AchievementButtonName = 10060,
        Menu_PopUp_AchievementMission = 10061,
        Menu_PopUp_AchievementMissionName = 10062,
        Menu_PopUp_AchievementMissionReward = 10063,
        Menu_PopUp_AchievementMissionObject = 10064,
        Menu_PopUp_AchievementMissionObjectName = 10065,
        Menu_PopUp_AchievementMissionRate = 10066,
        Menu_PopUp_AchievementComplete = 10067,
        Menu_PopUp_AchievementCompleteMSG = 10068,
        Menu_AchievementListRateComplete = 10069,
        Menu_AchievementListNameComplete = 10070,
        Menu_PopUp_AchievementMissionNameData = 10071,

        ReviewPopupAppName = 10072,
        ReviewPopupTitle = 10073,
        ReviewPopupMessage = 10074,
        ReviewPopupOkButton = 10075,
        ReviewPopupCancelButton = 10076,

        Menu_Title_TouchToStart = 10077,
        Menu_Fight = 10078,
        Menu_Stats_TapToJoin = 10079,
        Menu_GetCoins_73000 = 10080,

        Menu_GetTallenor_3 = 10081,
        Menu_GetTallenor_7 = 10082,
        Menu_GetTallenor_11 = 10083,
        Menu_GetTallenor_15 = 10084,

        Menu_Shop = 10085,
        Menu_Costume = 10086,
        Menu_Skill = 10087,

        Menu_POP_GetLeve_10 = 10088,
        Menu_POP_GetLeve_20 = 10089,
        Menu_POP_GetLeve_25 = 10090,
        Menu_POP_GetLeve_30 = 10091,
        Menu_POP_GetLeve_35 = 10092,
        Menu_POP_GetLeve_40 = 10093,
        Menu_POP_GetLeve_45 = 10094,
        Menu_POP_GetLeve_50 = 10095,

        Menu_POP_GetLevel_10_TallenorValue = 10096,
        Menu_POP_GetLevel_20_TallenorValue = 10097,
        Menu_POP_GetLevel_25_TallenorValue = 10098,
        Menu_POP_GetLevel_30_TallenorValue = 10099,
        Menu_POP_GetLevel_35_TallenorValue = 10100,
        Menu_POP_GetLevel_40_TallenorValue = 10101,
        Menu_POP_GetLevel_45_TallenorValue = 10102,
        Menu_POP_GetLevel_50_TallenorValue = 10103,

        Menu_Button_GameCenter = 10104,

        Menu_SpecialTraining_Title = 10105,
        Menu_SpecialTraining_Des = 10106,
        Menu_SpecialTraining_Fee = 10107,

        Menu_LevelUp_StatusPointDesc = 10108,

        Menu_Main_NewBoxer_ForFree = 10109,
        Menu_Button_Preview = 10110,

        Menu_Button_Buy = 10111,
        Menu_Button_Upgrade = 10112,

        POP_GetCoins_Des = 10113,

        Menu_POP_SkillSelect = 10114, 
        Menu_POP_SkillUpgrade = 10115,

        Menu_Button_ViewFullVersion = 10116,
        Menu_POP_ViewFullVersion_Title = 10117,
        Menu_POP_ViewFullVersion_Features = 10118,
        Menu_POP_MoreSkills = 10119,
        Menu_POP_UnlockedItems_Title = 10120,
        Menu_POP_Button_GotoStore = 10121,
        Menu_ChooseSkill = 10122,

        Menu_Main_Play_Pub = 10123,
        Menu_Button_StartZobiePub = 10124,
        Menu_Button_Friend = 10125,
        Menu_Button_AllPlayer = 10126,
        Menu_Button_Back = 10127,

        Menu_Stats_Des_Attack = 10128,
        Menu_Stats_Des_Mental = 10129,
        Menu_Stats_Des_Health = 10130,
        Menu_Stats_LV = 10131,
        Menu_Stats_Points = 10132,

        Menu_BtnName_SilverLeague = 10133,
        Menu_BtnName_GoldLeague = 10134,

        Menu_BtnName_Yes = 10135,
        Menu_BtnName_No = 10136,
        Menu_BtnName_OK = 10137,
        Menu_BtnName_Cancel = 10138,

        Menu_BtnName_GetTraining = 10139,

        Menu_Main_Career_Desc = 10140,
        Menu_Main_Play_Exhibition_Desc = 10141,
        Menu_Main_Play_Exhibition_Desc_Complete = 10142,

        Menu_Main_Career_Desc_Final = 10143,
        Menu_Main_Career_Desc_Award = 10144,

        Menu_PopUp_AchievementMissionRewardCash = 10145,
        Menu_ButtonText_Skip = 10146,

        InGame_RoundText = 10147,

        Menu_PopUp_AchievementMissionRewardItem = 10148,

        Menu_PopUp_DailyEvent_Title = 10149,
        Menu_PopUp_DailyEvent_Term = 10150,
        Menu_PopUp_DailyEvent_NextEventTime = 10151,
        Menu_PopUp_DailyEvent_Entry = 10152,
        Menu_PopUp_DailyEvent_Reward_Title = 10153,
        Menu_AchievementListNameProgess = 10154,
        Menu_AchievementListRateProgess = 10155,

        Menu_Main_Career_LeagueKind = 10156,

        Menu_Main_LeagueInfo = 10157,

        Menu_Main_ABANDON = 10158,

        Menu_Get_EventAward = 10159,

        //COMMENTS FROM GIRL
        RingGirlTip_01 = 15000,
        RingGirlTip_02 = 15001,
        RingGirlTip_03 = 15002,
        RingGirlTip_04 = 15003,
        RingGirlTip_05 = 15004,
        RingGirlTip_06 = 15005,
        RingGirlTip_07 = 15006,
        RingGirlTip_08 = 15007,
        RingGirlTip_09 = 15008,
        RingGirlTip_10 = 15009,
        
        //MENU UI TEXT
        Tuto_Rage = 15200,
        Tuto_MegaPunch_Ready_Title = 15201,
        Tuto_MegaPunch_Ready_Desc = 15202,
        Tuto_MegaPunch_InGame = 15203,

        //IN APP PURCHASE
        Menu_GetCoins_01 = 15500,
        Menu_GetCoins_02 = 15501,
        Menu_GetCoins_03 = 15502,
        Menu_GetCoins_04 = 15503,
        Menu_GetCoins_05 = 15504,
        Menu_GetCoins_06 = 15505,
        Menu_GetCoins_07 = 15506,
        Menu_GetCoins_08 = 15507,
        Menu_GetCashCoins_01 = 15508,
        Menu_GetCashCoins_02 = 15509,
        Menu_GetCashCoins_03 = 15510,
        Menu_GetCashCoins_04 = 15511,
        Menu_GetCashCoins_05 = 15512,
        Menu_GetCashCoins_06 = 15513,
        Menu_GetCashCoins_07 = 15514,
        Menu_GetCashCoins_08 = 15515,
        Menu_Title_BuyCoins = 15516,
        Menu_Title_BuyCashCoins = 15517,
        Menu_Price_01 = 15518,
        Menu_Price_02 = 15519,
        Menu_Price_03 = 15520,
        Menu_Price_04 = 15521,
        Menu_Price_05 = 15522,
        Menu_Price_06 = 15523,
        Menu_Price_07 = 15524,
        Menu_Price_08 = 15525,
        Menu_Title_BuyBoosts = 15526,
        Menu_GetBoost_EXP_01 = 15527,
        Menu_GetBoost_EXP_02 = 15528,
        Menu_GetBoost_EXP_03 = 15529,
        Menu_GetBoost_EXP_04 = 15530,
        Menu_GetBoost_Gold_01 = 15531,
        Menu_GetBoost_Gold_02 = 15532,
        Menu_GetBoost_Gold_03 = 15533,
        Menu_GetBoost_Gold_04 = 15534,
        Menu_GetBoost_EXP_Price_01 = 15535,
        Menu_GetBoost_EXP_Price_02 = 15536,
        Menu_GetBoost_EXP_Price_03 = 15537,
        Menu_GetBoost_EXP_Price_04 = 15538,
        Menu_GetBoost_Gold_Price_01 = 15539,
        Menu_GetBoost_Gold_Price_02 = 15540,
        Menu_GetBoost_Gold_Price_03 = 15541,
        Menu_GetBoost_Gold_Price_04 = 15542,
        Menu_EXP_DESC = 15543,
        Menu_EXP_MyBoostItem = 15544,
        Menu_Gold_DESC = 15545,
        Menu_Goldcoin_MyBoostItem = 15546,
        IAP_Price_Dollar = 15547,
        IAP_Price_Won = 15548,
        IAP_Popup_Notify = 15549,

        IAP_CPI_Price_01 = 15550,
		
        Menu_GetBoost_Gold_X1		= 15551,
        Menu_GetBoost_Gold_X3		= 15552,
		
        Menu_GetBoost_EXP_X1		= 15553,
        Menu_GetBoost_EXP_X3		= 15554,
        

        //GAME MODE desc
        StartupTip_Mode_Arcade = 16000,
        StartupTip_Mode_SilverLeague = 16001,
        StartupTip_Mode_GoldLeague = 16002,
        StartupTip_Mode_Graveyard = 16003,
        StartupTip_Mode_CostumeStore = 16004,
        StartupTip_Mode_TrainingCenter = 16005,
        StartupTip_Mode_ChallangerCreate = 16006,
        StartupTip_Mode_SkillStore = 16007,

        //ITEM INFO
        Item_Pale_DisplayName = 20000,
        Item_NormalHead_DisplayName = 20001,
        Item_Bald_DisplayName = 20002,
        Item_None_DisplayName = 20003,
        Item_NaturalBeige_DisplayName = 20004,
        Item_TannedBrown_DisplayName = 20005,
        Item_CaribbeanTan_DisplayName = 20006,
        Item_MuaythaiGloves_DisplayName = 20007,
        Item_MuaythaiBody_DisplayName = 20008,
        Item_MuaythaiPants_DisplayName = 20009,
        Item_MuaythaiShoes_DisplayName = 20010,
        Item_SamuraiHelm_DisplayName = 20011,
        Item_SamuraiGloves_DisplayName = 20012,
        Item_SamuraiArmor_DisplayName = 20013,
        Item_SamuraiPants_DisplayName = 20014,
        Item_SamuraiBoots_DisplayName = 20015,
        Item_Eyepatch_DisplayName = 20016,
        Item_ChunoSatgat_DisplayName = 20017,
        Item_ChounoShirts_DisplayName = 20018,
        Item_ChounoPants_DisplayName = 20019,
        Item_ChunoGloves_DisplayName = 20020,
        Item_ChunoShoes_DisplayName = 20021,
        Item_HoneyGlow_DisplayName = 20022,
        Item_WarmBrown_DisplayName = 20023,
        Item_Cocoa_DisplayName = 20024,
        Item_Chocolate_DisplayName = 20025,
        Item_Coffee_DisplayName = 20026,
        Item_BluePants_DisplayName = 20027,
        Item_RedPants_DisplayName = 20028,
        Item_WhitePants_DisplayName = 20029,
        Item_Body_DisplayName = 20030,
        Item_BodyScarX_DisplayName = 20031,
        Item_TraingSleeveless_DisplayName = 20032,
        Item_ShaggyChest_DisplayName = 20033,
        Item_RedShoes_DisplayName = 20034,
        Item_BlueShoes_DisplayName = 20035,
        Item_GreyShoes_DisplayName = 20036,
        Item_MohicanStyle_DisplayName = 20037,
        Item_PhoenixStyle_DisplayName = 20038,
        Item_ReggaeStyle_DisplayName = 20039,
        Item_ShortMStyle_DisplayName = 20040,
        Item_FriendlyMuttonChops_DisplayName = 20041,
        Item_VanDyke_DisplayName = 20042,
        Item_Klingon_DisplayName = 20043,
        Item_ShortBoxed_DisplayName = 20044,
        Item_SoulPatch_DisplayName = 20045,
        Item_FuManchu_DisplayName = 20046,
        Item_Handlebar_DisplayName = 20047,
        Item_Anchor_DisplayName = 20048,
        Item_MuttonChops_DisplayName = 20049,
        Item_Sunglasses_DisplayName = 20050,
        Item_SilverBelt_DisplayName = 20051,
        Item_GoldBelt_DisplayName = 20052,
        Item_WinnerFlower_DisplayName = 20053,
        Item_Towel_DisplayName = 20054,
        Item_AngryFace_DisplayName = 20055,
        Item_RageFace_DisplayName = 20056,
        Item_BlueGloves_DisplayName = 20057,
        Item_MeanFace_DisplayName = 20058,
        Item_RedGlove_DisplayName = 20059,
        Item_BlackGlove_DisplayName = 20060,
        Item_BlackStarGloves_DisplayName = 20061,
        Item_FlippedUpStyle_DisplayName = 20062,
        Item_SpikyStyle_DisplayName = 20063,
        Item_LongStyle_DisplayName = 20064,
        Item_AfroStyle_DisplayName = 20065,
        Item_NuclearGloves_DisplayName = 20066,
        Item_PirateGloves_DisplayName = 20067,
        Item_RocketGloves_DisplayName = 20068,
        Item_CaptainShirts_DisplayName = 20069,
        Item_CaptainPants_DisplayName = 20070,
        Item_CaptainHook_DisplayName = 20071,
        Item_CaptainLegs_DisplayName = 20072,
        Item_CaptainHat_DisplayName = 20073,
        Item_TrainingAJab_DisplayName = 20074,
        Item_TrainingAHook_DisplayName = 20075,
        Item_TrainingAUppercut_DisplayName = 20076,
        Item_TrainingAMental_DisplayName = 20077,
        Item_TrainingAHealth_DisplayName = 20078,
        Item_BlackShoes_DisplayName = 20079,
        Item_BlackPants_DisplayName = 20080,
        Item_FullLips_DisplayName = 20081,
        Item_PockerFace_DisplayName = 20082,
        Item_AngryII_DisplayName = 20083,
        Item_Hulk_DisplayName = 20084,
        Item_ShortStyle_DisplayName = 20085,
        Item_DarkChocorate_DisplayName = 20086,
        Item_AngryFullLips_DisplayName = 20087,
        Item_CornrowsStyle_DisplayName = 20088,
        Item_NaturalWhite_DisplayName = 20089,
        Item_MohicanGold_DisplayName = 20090,
        Item_MohicanRed_DisplayName = 20091,
        Item_PhoenixBrown_DisplayName = 20092,
        Item_PhoenixBlack_DisplayName = 20093,
        Item_ReggaeBlonde_DisplayName = 20094,
        Item_ReggaePink_DisplayName = 20095,
        Item_FriendlyMuttonChopsBlonde_DisplayName = 20096,
        Item_FriendlyMuttonChopsRed_DisplayName = 20097,
        Item_VanDykeBlonde_DisplayName = 20098,
        Item_VanDykeBlack_DisplayName = 20099,
        Item_KlingonBlonde_DisplayName = 20100,
        Item_KlingonSilver_DisplayName = 20101,
        Item_ShortBoxedBlonde_DisplayName = 20102,
        Item_ShortBoxedPink_DisplayName = 20103,
        Item_SoulPatchBlonde_DisplayName = 20104,
        Item_SoulPatchRed_DisplayName = 20105,
        Item_FuManchuBlonde_DisplayName = 20106,
        Item_FuManchuSilver_DisplayName = 20107,
        Item_HandleBarBlonde_DisplayName = 20108,
        Item_HandleBarBlack_DisplayName = 20109,
        Item_AnchorBlonde_DisplayName = 20110,
        Item_AnchorRed_DisplayName = 20111,
        Item_MuttonChopsBlonde_DisplayName = 20112,
        Item_MuttonChopsBlack_DisplayName = 20113,
        Item_ShortMBlonde_DisplayName = 20114,
        Item_ShortMSilver_DisplayName = 20115,
        Item_CornrowsBlonde_DisplayName = 20116,
        Item_CornrowsRed_DisplayName = 20117,
        Item_FlippedUpBlonde_DisplayName = 20118,
        Item_FlippedUpRed_DisplayName = 20119,
        Item_SpikyWalnut_DisplayName = 20120,
        Item_SpikyBlue_DisplayName = 20121,
        Item_LongBlonde_DisplayName = 20122,
        Item_LongBrown_DisplayName = 20123,
        Item_ShortBrown_DisplayName = 20124,
        Item_ShortGrey_DisplayName = 20125,
        Item_RoboHead_DisplayName = 20126,
        Item_RoboBody_DisplayName = 20127,
        Item_RoboLegs_DisplayName = 20128,
        Item_RoboGloves_DisplayName = 20129,
        Item_RoboFoots_DisplayName = 20130,
        Item_FootballHelmet_DisplayName = 20131,
        Item_FootballShoulderPad_DisplayName = 20132,
        Item_FootballPants_DisplayName = 20133,
        Item_FootballGloves_DisplayName = 20134,
        Item_FootballShoes_DisplayName = 20135,
        Item_KnightHelm_DisplayName = 20136,
        Item_KnightArmor_DisplayName = 20137,
        Item_KnightPants_DisplayName = 20138,
        Item_KnightGloves_DisplayName = 20139,
        Item_KnightShoes_DisplayName = 20140,
        Item_Skill_BodyBlow_Name = 20141,
        Item_Skill_BodyBlow_Des = 20142,
        Item_Skill_BodyBlow_UpDes = 20143,
        Item_Skill_Straight_Name = 20144,
        Item_Skill_Straight_Des = 20145,
        Item_Skill_Straight_UpDes = 20146,
        Item_Skill_DragonUppercut_Name = 20147,
        Item_Skill_DragonUppercut_Des = 20148,
        Item_Skill_DragonUppercut_UpDes = 20149,
        Item_Skill_RollingBodyBlow_Name = 20150,
        Item_Skill_RollingBodyBlow_Des = 20151,
        Item_Skill_RollingBodyBlow_UpDes = 20152,
        Item_Skill_Feinting_Name = 20153,
        Item_Skill_Feinting_Des = 20154,
        Item_Skill_FastBlocking_Name = 20155,
        Item_Skill_FastBlocking_Des = 20156,
        Item_Skill_SpeedJab_Name = 20157,
        Item_Skill_SpeedJab_Des = 20158,
        Item_Skill_SpeedJab_UpDes = 20159,
        Item_Skill_SpeedHook_Name = 20160,
        Item_Skill_SpeedHook_Des = 20161,
        Item_Skill_SpeedHook_UpDes = 20162,
        Item_Skill_SpeedUppercut_Name = 20163,
        Item_Skill_SpeedUppercut_Des = 20164,
        Item_Skill_SpeedUppercut_UpDes = 20165,
        Item_Skill_DragonCombo_Name = 20166,
        Item_Skill_DragonCombo_Des = 20167,
        Item_Skill_DragonCombo_UpDes = 20168,
        Item_Skill_SupperButting_Name = 20169,
        Item_Skill_SupperButting_Des = 20170,
        Item_Skill_SupperButting_UpDes = 20171,
        Item_Skill_DrunkenPunch_Name = 20172,
        Item_Skill_DrunkenPunch_Des = 20173,
        Item_Skill_DrunkenPunch_UpDes = 20174,
        Item_Skill_Rage_Name = 20175,
        Item_Skill_Rage_Des = 20176,
        Item_Skill_Rage_UpDes = 20177,
        Item_Skill_Regeneration_Name = 20178,
        Item_Skill_Regeneration_Des = 20179,
        Item_Skill_Regeneration_UpDes = 20180,
        Item_Skill_SuperArmor_Name = 20181,
        Item_Skill_SuperArmor_Des = 20182,
        Item_Skill_SuperArmor_UpDes = 20183,
        Item_CostumeDisplayName_Hair_SantaCap = 20184,
        Item_CostumeDisplayName_Shirts_SantaShirts = 20185,
        Item_CostumeDisplayName_Pants_SantaPants = 20186,
        Item_CostumeDisplayName_Gloves_SantaGloves = 20187,
        Item_CostumeDisplayName_Shoes_SantaBoots = 20188,
        Item_CostumeDisplayName_Accessory_SantaBeard = 20189,
        Item_RewardItem_Cointext_SilverBelt = 20190,
        Item_RewardItem_Cointext_GoldBelt = 20191,
        Item_RewardItem_Cointext_WinnerFlow = 20192,
        Item_GoldTrainingJab_DisplayName = 20193,
        Item_GoldTrainingHook_DisplayName = 20194,
        Item_GoldTrainingUppercut_DisplayName = 20195,
        Item_GoldTrainingMental_DisplayName = 20196,
        Item_GoldTrainingHealth_DisplayName = 20197,
        Item_FunkyHairstyleGrey_DisplayName = 20198,
        Item_FunkySkullTShirt_DisplayName = 20199,
        Item_FunkyCargoPants_DisplayName = 20200,
        Item_FunkySkullGloves_DisplayName = 20201,
        Item_FunkyBlackShoes_DisplayName = 20202,
        Item_SpikedBat_DisplayName = 20203,
        Item_JasonMask_DisplayName = 20204,
        Item_FunkyHairstyleRed_DisplayName = 20205,
        Item_FunkyTigerTShirt_DisplayName = 20206,
        Item_FunkyCombatPants_DisplayName = 20207,
        Item_FunkyCombatGloves_DisplayName = 20208,
        Item_FunkyCombatShoes_DisplayName = 20209,
        Item_MonkeySpanner_DisplayName = 20210,
        Item_RedMask_DisplayName = 20211,
        Item_FunkyHairstyleGreen_DisplayName = 20212,
        Item_FunkyTShirt_DisplayName = 20213,
        Item_FunkyPants_DisplayName = 20214,
        Item_FunkyGloves_DisplayName = 20215,
        Item_FunkyShoes_DisplayName = 20216,
        Item_Chickenbat_DisplayName = 20217,
        Item_FunkyMask_DisplayName = 20218,
        Item_ShaggyStyleGold_DisplayName = 20219,
        Item_YellowMartialArtsShirt_DisplayName = 20220,
        Item_YellowMartialArtsPants_DisplayName = 20221,
        Item_YellowMartialArtsShoes_DisplayName = 20222,
        Item_ShaggyStyleRed_DisplayName = 20223,
        Item_SkullLeatherGloves_DisplayName = 20224,
        Item_ConstructionGloves_DisplayName = 20225,
        Item_MagicGloves_DisplayName = 20226,
        Item_MorningStarGloves_DisplayName = 20227,
        Item_GoldenKnightSet_DisplayName = 20228,
        Item_VegabondSet_DisplayName = 20229,
        Item_SamuraiSet_DisplayName = 20230,
        Item_MuayThaiSet_DisplayName = 20231,
        Item_Captain_DisplayName = 20232,
        Item_ROBOSet_DisplayName = 20233,
        Item_FootballSet_DisplayName = 20234,
        Item_PunkASet_DisplayName = 20235,
        Item_PunkBSet_DisplayName = 20236,
        Item_PunkCSet_DisplayName = 20237,
        Item_YellowMartialArtsSet_DisplayName = 20238,
        Item_Skill_FlickerJab_Name = 20239,
        Item_Skill_FlickerJab_Des = 20240,
        Item_Skill_FlickerJab_UpDes = 20241,
        Item_Skill_Elbow_Name = 20242,
        Item_Skill_Elbow_Des = 20243,
        Item_Skill_Elbow_UpDes = 20244,
        Item_Skill_BeatDown_Name = 20245,
        Item_Skill_BeatDown_Des = 20246,
        Item_Skill_BeatDown_UpDes = 20247,
        Item_Skill_BackSpinBlow_Name = 20248,
        Item_Skill_BackSpinBlow_Des = 20249,
        Item_Skill_BackSpinBlow_UpDes = 20250,
        Item_SilverSkullBelt_DisplayName = 20251,
        Item_GoldSkullBelt_DisplayName = 20252,
        Item_StarBelt_DisplayName = 20253,
        Item_DuckTube_DisplayName = 20254,
        Item_RewardItem_Cointext_SilverSkullBelt = 20255,
        Item_RewardItem_Cointext_GoldSkullBelt = 20256,
        Item_RewardItem_Cointext_StarBelt = 20257,
        Item_RewardItem_Cointext_DuckTube = 20258,
        Item_Cointext_BuyOnlyCapsuleShop = 20259,
        Item_KyoShoes_DisplayName_01 = 20260,
        Item_KyoShoes_DisplayName_02 = 20261,
        Item_KyoShoes_DisplayName_03 = 20262,
        Item_KyoShirts_DisplayName_01 = 20263,
        Item_KyoShirts_DisplayName_02 = 20264,
        Item_KyoShirts_DisplayName_03 = 20265,
        Item_KyoPants_DisplayName_01 = 20266,
        Item_KyoPants_DisplayName_02 = 20267,
        Item_KyoPants_DisplayName_03 = 20268,
        Item_KyoGloves_DisplayName_01 = 20269,
        Item_KyoGloves_DisplayName_02 = 20270,
        Item_KyoGloves_DisplayName_03 = 20271,
        Item_KyoSet_DisplayName_01 = 20272,
        Item_KyoSet_DisplayName_02 = 20273,
        Item_KyoSet_DisplayName_03 = 20274,
        Item_SchoolShirt_DisplayName_01 = 20275,
        Item_SchoolShirt_DisplayName_02 = 20276,
        Item_SchoolShirt_DisplayName_03 = 20277,
        Item_SchoolPants_DisplayName_01 = 20278,
        Item_SchoolPants_DisplayName_02 = 20279,
        Item_SchoolPants_DisplayName_03 = 20280,
        Item_SchoolSet_DisplayName_01 = 20281,
        Item_SchoolSet_DisplayName_02 = 20282,
        Item_SchoolSet_DisplayName_03 = 20283,
        Item_SchoolShoes_DisplayName = 20284,

        // CREDIT Info
        Credit_Title = 21000,
        Credit_GameVersion = 21001,
        Credit_Published = 21002,
        Credit_DESC = 21003,
        Credit_CSCODE = 21004,
        Credit_Contact = 21005,
        Credit_BuildVersion = 21006,

        //UI Text
        UIText_Profile = 21100,
        UIText_Status = 21101,
        UIText_LocalBest = 21102,
        UIText_TrainingSelect = 21103,
        UIText_Skin = 21104,
        UIText_Registry = 21105,
        UIText_Retry = 21106,
        UIText_Hospital = 21107,
        UIText_PREV = 21108,
        UIText_Delete = 21109,
        UIText_Pop_Hospital = 21110,
        UIText_Recovery = 21111,
        UIText_AmateurLeague = 21112,
        UIText_ProLeague = 21113,
        UIText_Pop_Title_ChampionReward = 21114,
        UIText_Pop_Des_02 = 21115,
        UIText_Pop_Title_Encouragement = 21116,
        UIText_Pop_Des_Encouragement = 21117,
        UIText_Pop_Des_SkillSelect = 21118,
        UIText_Pop_Des_SelectLeagueLevel_01 = 21119,
        UIText_Pop_Des_SelectLeagueLevel_02 = 21120,
        UIText_Pop_Title_SelectLeagueLevel = 21121,
        UIText_Pop_Title_ContinueLeague = 21122,
        UIText_Pop_Desc_ContinueLeague = 21123,
        UIText_ItemUpgrade_Info = 21124,
        UIText_GraveResult_Point = 21125,
        UIText_GraveResult_Gold = 21126,
        UIText_GraveResult_DownCount = 21127,
        UIText_Player_Condition = 21128,
        UIText_CleanKO_Title = 21129,
        UIText_CleanKO_Msg = 21130,
        UIText_GreenGoldText = 21131,
        UIText_Sale = 21132,

        //EVENT LEAGUE
        UIText_EventLeague_GetAward = 25000,
        UIText_EventLeague_Session = 25001,
        UIText_EventLeague_Score = 25002,
        UIText_EventLeague_LeagueInfoTab = 25003,
        UIText_EventLeague_RewardInfoTab = 25004,
        UIText_EventLeague_Term = 25005,
        UIText_EventLeague_LeftTime = 25006,
        UIText_EventLeague_Enterpassable = 25007,
        UIText_EventLeague_NoLeague = 25008,
        UIText_EventLeague_LastLeagueRewardTitle = 25009,
        UIText_EventLeague_LastLeagueReward = 25010,
        UIText_EventLeague_Notice_NoLeague_Title = 25011,
        UIText_EventLeague_Notice_NoLeague_Detail = 25012,
        UIText_EventLeague_AlreadyLeague = 25013,
        UIText_EventLeague_Title_Encouragement = 25014,
        UIText_EventLeague_Des_Encouragement = 25015,
        UIText_EventLeague_AwardNext = 25016,
        UIText_EventLeague_QuickStartMsg = 25017,
        UIText_EventLeague_Get_CASH = 25018,

        LocalPush_EventLeague_Title = 25019,
        LocalPush_EventLeague_Message = 25020,

        Item_Cointext_BuyEventOrCapsuleShop = 25021,

        //EventService
        EventService_Common_Wait_Title = 30000,
        EventService_Common_Wait_Message = 30001,
        EventService_Common_Failed_Title = 30002,
        EventService_Common_Failed_Connect_Message = 30003,
        EventService_Common_Failed_Version_Message = 30004,
        EventService_Common_Failed_EmptyEvent_Message = 30005,
        EventService_RequestEvent_Success_Title = 30006, 
        EventService_RequestEvent_Success_Message = 30007,
        EventService_EventAttend_GetItem_Title = 30008,
        EventService_EventAttend_GetItem_Message = 30009,
        EventService_EventAttend_NoItem_Title = 30010,
        EventService_EventAttend_NoItem_Message = 30011,
        EventService_EventAttend_Failed_Title = 30012,
        EventService_EventAttend_Failed_Message = 30013,
        EventService_EventAttend_NotYet_Title = 30014,
        EventService_EventAttend_NotYet_Message = 30015,
        EventService_RequestEvent_Retry_Title = 30016,
        EventService_RequestEvent_Retry_Message = 30017,
        EventService_InvalidEventCode_Title = 30018,
        EventService_InvalidEventCode_Message = 30019,
        EventService_OldVersion_Title = 30020,
        EventService_OldVersion_Message = 30021,
        EventService_RewardSkill_ExpiredTime_Message = 30022,
        EventService_EventAttend_GetSkill_Message = 30023,

        /// <summary>
        /// The numbering jumps to a 90000 block here. The gaps between blocks hold no members, but
        /// ParseStringTags still steps through every number in them.
        /// </summary>
        LocalPush_DailyEvent_Title = 90000,
        LocalPush_DailyEvent_Message = 90001,

        Menu_Main_Option_LocalPush = 90002,

        EventService_Reward_Title = 90003,
        EventService_Reward_Message = 90004,

        CPI_Reward_Title = 90005,
        CPI_Reward_Message = 90006,

        Menu_Ui_Enter_GachaShop = 90007,
        Menu_Ui_Enter_NormalShop = 90008,

        Text_Ui_Enter_GachaShop = 90009,
        Text_Ui_Enter_NormalShop = 90010,

        Text_Popup_GachaPrize_Title = 90011,
        Text_Popup_GachaPrize_Congratulation = 90012,

        Text_Gacha_ERR_INVALID_PARAMETER = 90013,
        Text_Gacha_ERR_NETWORK_GENERAL = 90014,

        Text_Popup_Upgrade_Title = 90015,
        Text_Popup_Upgrade_Desc = 90016,
        Text_Popup_Upgrade_Info = 90017,

        Menu_Ui_GachaShopName_CHUNO = 90018,
        Menu_Ui_GachaShopName_SAMURAI = 90019,
        Menu_Ui_GachaShopName_MUYETAI = 90020,
        Menu_Ui_GachaShopName_PIRATE = 90021,
        Menu_Ui_GachaShopName_ROBO = 90022,
        Menu_Ui_GachaShopName_FOOTBALL = 90023,
        Menu_Ui_GachaShopName_GKNIGHT = 90024,

        Text_Popup_Upgrade_Max = 90025,

        Text_Gacha_ERR_INVALID_ITEM = 90026,
        Text_Gacha_ERR_INVALID_ACCESS = 90027,

        Text_Ui_GachaDesc_NOT_Purchase = 90028,
        Text_Ui_GachaDesc_Upgrade_Available = 90029,
        Text_Ui_GachaDesc_Upgrade_Max = 90030,
        Text_Ui_GachaDesc_SET = 90031,

        Menu_Ui_GachaTitle = 90032,
        Menu_Ui_GachaLevelLimit = 90033,
        Menu_Ui_GachaCount = 90034,

        Menu_Ui_Upgrade_Notice = 90035,

        //ZOMBIE
        UIText_Zombie_00 = 110000,
        UIText_Zombie_01 = 110001,
        UIText_Zombie_02 = 110002,
        UIText_Zombie_03 = 110003,
        UIText_Zombie_04 = 110004,
        UIText_Zombie_05 = 110005,
        UIText_Zombie_06 = 110006,
        UIText_Zombie_07 = 110007,
        UIText_Zombie_08 = 110008,
        UIText_Zombie_09 = 110009,
        UIText_Zombie_10 = 110010,
        UIText_Zombie_11 = 110011,
        UIText_Zombie_12 = 110012,
        UIText_Zombie_13 = 110013,
        UIText_Zombie_14 = 110014,
        UIText_Zombie_15 = 110015,
        UIText_Zombie_16 = 110016,
        UIText_Zombie_17 = 110017,
        UIText_Zombie_18 = 110018,
        UIText_Zombie_19 = 110019,
        UIText_Zombie_20 = 110020,
        UIText_Zombie_21 = 110021,
        UIText_Zombie_22 = 110022,
        UIText_Zombie_23 = 110023,
        UIText_Zombie_24 = 110024,
        UIText_Zombie_25 = 110025,
        UIText_Zombie_26 = 110026,
        UIText_Zombie_27 = 110027,
        UIText_Zombie_28 = 110028,
        UIText_Zombie_29 = 110029,
        UIText_Zombie_30 = 110030,
        UIText_Zombie_31 = 110031,
        UIText_Zombie_32 = 110032,
        UIText_Zombie_33 = 110033,
        UIText_Zombie_34 = 110034,
        UIText_Zombie_35 = 110035,
        UIText_Zombie_36 = 110036,
        UIText_Zombie_37 = 110037,
        UIText_Zombie_38 = 110038,
        UIText_Zombie_39 = 110039,
        UIText_Zombie_40 = 110040,
        UIText_Zombie_41 = 110041,
        UIText_Zombie_42 = 110042,
        UIText_Zombie_43 = 110043,
        UIText_Zombie_44 = 110044,
        UIText_Zombie_45 = 110045,
        UIText_Zombie_46 = 110046,
        UIText_Zombie_47 = 110047,
        UIText_Zombie_48 = 110048,
        UIText_Zombie_49 = 110049,
        UIText_Zombie_50 = 110050,
        UIText_Zombie_51 = 110051,
        UIText_Zombie_52 = 110052,
        UIText_Zombie_53 = 110053,
        UIText_Zombie_54 = 110054,
        UIText_Zombie_55 = 110055,
        UIText_Zombie_56 = 110056,
        UIText_Zombie_57 = 110057,
        UIText_Zombie_58 = 110058,
        UIText_Zombie_59 = 110059,
        UIText_Zombie_60 = 110060,
        UIText_Zombie_61 = 110061,
        UIText_Zombie_62 = 110062,
        UIText_Zombie_63 = 110063,

        //ENEMY
        UIText_Enemy_ACOSTA = 120000,
        UIText_Enemy_LUIS = 120001,
        UIText_Enemy_JONES = 120002,
        UIText_Enemy_MIGUEL = 120003,
        UIText_Enemy_HAYE = 120004,
        UIText_Enemy_TTOO = 120005,
        UIText_Enemy_PHOENIX = 120006,
        UIText_Enemy_NAKAMURA = 120007,
        UIText_Enemy_JUNGGU = 120008,
        UIText_Enemy_BRIAN = 120009,
        UIText_Enemy_MIKE = 120010,
        UIText_Enemy_ALABAMA = 120011,
        UIText_Enemy_KNIGHT = 120012,
        UIText_Enemy_TIGER = 120013,
        UIText_Enemy_GHOST_PIRATE = 120014,
        UIText_Enemy_ROBO = 120015,
        UIText_Enemy_JACK = 120016,
        UIText_Enemy_BROOKLYN = 120017,
        UIText_Enemy_PIERRE = 120018,
        UIText_Enemy_RAEN = 120019,
        UIText_Enemy_PO_YUAN = 120020,
        UIText_Enemy_JANGKANG = 120021,

        UIText_Enemy_JACOB = 120022,
        UIText_Enemy_YORITOMO = 120023,

        UIText_Enemy_LEE = 120024,
        UIText_Enemy_MUSCLE_ROTTEN = 120025,
        UIText_Enemy_ANDROID = 120026,
        UIText_Enemy_RED = 120027,
        UIText_Enemy_JASON = 120028,
        UIText_Enemy_THUNDER = 120029,
        UIText_Enemy_JOKER = 120030,

        //ENEMY TIP
        EnemyTip = 130000,
        EnemyTip_Jones = 130001,
        EnemyTip_TTOO = 130002,
        EnemyTip_Pierre = 130003,
        EnemyTip_Acosta = 130004,
        EnemyTip_Brooklyn = 130005,
        EnemyTip_Raen = 130006,
        EnemyTip_Luis = 130007,
        EnemyTip_PoYuan = 130008,
        UIText_EventLeague_Underconstruction = 130009,

        /// <summary>
        /// One past the highest id (130009). ParseStringTags loops from Null up to but excluding
        /// Count, so an id added at or above this value would never get its tags expanded unless
        /// Count is raised with it.
        /// </summary>
        Count = 130010
    };

    //StringID, String
    protected Dictionary<StringId, string> _items = new Dictionary<StringId, string>();

    //string tag
    public static string errorString = "[ERROR]";
    public static string unlocalizedString = "번역필요";

    //Exception
    protected Exception lastError = null;

    /// <summary>
    /// Converts a member name such as Common_GameName into its StringId. Matching is against names
    /// only and is case-sensitive, so "1000" or "common_gamename" return false. On false, id keeps
    /// whatever the caller passed in. A null value makes Enum.IsDefined throw.
    /// </summary>
    public static bool Parse(ref StringId id, string value) {
        if(!StringId.IsDefined(typeof(StringId), value)) {
            return false;
        }

        id = (StringId)System.Enum.Parse(typeof(StringId), value);
        return true;
    }

    /// <summary>
    /// Static access to the component stored by Awake or OnDrawGizmos; null if neither has run on
    /// any StringTable.
    /// </summary>
    public static StringTable instance {
        get {
            return _instance;
        }
    }
    
    //파일 경로
    public string relativePath {
        // Folder under Resources. GetFilePathName uses it for Resources.Load paths, and fullPath
        // uses it for the absolute export location, so both point at the same files.
        get {
            return "Strings";
        }
    }

    /// <summary>
    /// Builds Application.dataPath/Resources/Strings and turns any backslashes from Path.Combine on
    /// Windows into forward slashes, so the path has one form on every platform.
    /// </summary>
    public string fullPath {
        get {
            return Path.Combine(Application.dataPath, Path.Combine("Resources", relativePath)).Replace('\\', '/');
        }
    }

    /// <summary>
    /// Read by GetItem's lazy load and by OnDrawGizmos to decide which language to load.
    /// </summary>
    public LangId defaultLangId {
        get {
            return _defaultLangId;
        }
    }


    /// <summary>
    /// Absolute file path for one language's binary table; for example, org StringTable with ja_JP
    /// gives &lt;fullPath&gt;/StringTable/ja_JP.bytes. The .bytes extension makes Unity import the
    /// file as a TextAsset with raw bytes, and the path matches what GetFilePathName later hands to
    /// Resources.Load.
    /// </summary>
    public string GetExportPathName(String org, LangId lang) {
        return Path.Combine(fullPath, String.Format("{0}/{1}.bytes", org, lang.ToString())).Replace('\\', '/');
    }

    /// <summary>
    /// The same file as a Resources.Load path: relative to a Resources folder and without an
    /// extension, as Resources.Load expects. For example, Strings/StringTable/ja_JP.
    /// </summary>
    public string GetFilePathName(String org, LangId lang) {
        return Path.Combine(relativePath, String.Format("{0}/{1}", org, lang.ToString())).Replace('\\', '/');
    }

    /// <summary>
    /// Reads the binary table for _currLangId into _items. Any exception, such as a missing
    /// resource, truncated data or a repeated id, is caught, logged and kept in lastError. Refresh
    /// checks lastError to fall back to XML, and entries read before the failure remain in _items.
    /// </summary>
    private void LoadFromBinary() {
        // Reset first, so an error left from an earlier call cannot trigger the XML fallback after
        // this read succeeds.
        lastError = null;
        try {
            string fimeName = GetFilePathName(_stringTableText.name, _currLangId);
            // With no such resource, the as cast yields null and reading textAsset.bytes below
            // throws, which lands in the catch and so in the XML fallback.
            TextAsset textAsset = Resources.Load(fimeName, typeof(TextAsset)) as TextAsset;

            using(MemoryStream memStream = new MemoryStream(textAsset.bytes)) {
                using(BinaryReader reader = new BinaryReader(memStream)) {
                    // Layout: an Int32 entry count, then for each entry an Int32 StringId value
                    // and a BinaryReader string (a length prefix followed by UTF-8 bytes). A count
                    // of 0 adds nothing and records no error, so Refresh keeps an empty table and
                    // every GetItem returns errorString.
                    int count = reader.ReadInt32();

                    for(int index=0; index < count; ++index) {
                        // The integer is cast without checking that it names a member, so ids this
                        // enum does not know are stored as well. This path never calls
                        // ParseStringTags, so values are served exactly as they were written to
                        // the file.
                        StringId id = (StringId)reader.ReadInt32();
                        string value = reader.ReadString();
                        // Dictionary.Add throws on an id that appears twice in the file, which
                        // ends the read through the catch below.
                        _items.Add(id, value);
                    }
                }
            }
            
        }
        catch( Exception e ) {
            // Recording the exception is what makes Refresh retry with LoadFromXml; nothing is
            // rethrown to the caller.
            lastError = e;
            Debug.Log( e.ToString() );
        }
        
    }

    /// <summary>
    /// Parses the XML asset in one forward pass, hands each Item element to ParserItem, then
    /// expands tags across all loaded values. ParserItem consumes the reader up to that Item's end
    /// tag. Unlike LoadFromBinary there is no try/catch here, so malformed XML or an unknown
    /// StringId name throws out of Refresh and leaves _items partly filled.
    /// </summary>
    private void LoadFromXml() {
        // Substring(1) drops the first character of the asset text before parsing, so the XML must
        // begin at the second character. An empty asset text makes Substring throw.
        using(StringReader reader = new StringReader(_stringTableText.text.Substring(1))) {
            using(XmlReader xmlreader = XmlReader.Create(reader)) {
                while(xmlreader.Read()) {
                    switch(xmlreader.NodeType) {
                        case XmlNodeType.Element:
                            // Only Item elements start an entry; the root and any other elements
                            // are passed over. Because ParserItem returns on the matching end tag,
                            // the loop resumes with whatever follows that Item.
                            if("Item" == xmlreader.Name) {
                                ParserItem(xmlreader);
                            }
                            break;
                    }
                }

                // Runs only after every Item is loaded, so a tag can refer to an entry that
                // appears later in the file.
                ParseStringTags();
            }
        }
    }

    /// <summary>
    /// Switches to langId and reloads from scratch. The language is stored before loading because
    /// both loaders select their data by _currLangId. Calling it with the language already loaded
    /// still clears and reloads everything.
    /// </summary>
    public void Refresh(LangId langId) {
        _currLangId = langId;
        // Clearing is required because both loaders insert with Dictionary.Add, which throws on an
        // id already present.
        _items.Clear();

        if( Application.isPlaying ) {
            // In play mode the prebuilt binary table is tried first; the XML is parsed only when
            // that attempt recorded an exception.
            LoadFromBinary();
            //Exception발생시 다시 로딩, 웹에서 바이너리 로딩기능을 지원하지 않기때문
            if( lastError != null ) {
                LoadFromXml();
            }
        }
        else {
            // Outside play mode (the editor, via ExecuteInEditMode) the XML asset is the only
            // source, so edits to it appear without exporting binaries.
            LoadFromXml();
        }        
    }

    /// <summary>
    /// Called with the reader on an Item element. It reads forward through the Item's children
    /// until the Item's end tag, collects each text by the LangId of the SubItem it sits in, and
    /// then stores exactly one value for the id. Example: Item StringId="Test1" with SubItem en_US
    /// text A and SubItem ko_KR text B stores B when _currLangId is ko_KR and A when it is en_US.
    /// </summary>
    private void ParserItem(XmlReader reader) {
        string idText = reader.GetAttribute("StringId");
        // An Item without a StringId attribute is skipped before its children are read.
        // LoadFromXml then meets its SubItems as ordinary elements and ignores them.
        if(string.IsNullOrEmpty(idText)) {
            return;
        }

        // Enum.Parse throws ArgumentException for a name that is not a StringId member, and that
        // exception propagates out of LoadFromXml.
        StringId id = (StringId)System.Enum.Parse(typeof(StringId), idText);
            
        Dictionary<string, string> subItem = new Dictionary<string, string>();
        // Starts empty, so text placed directly inside Item before any SubItem is keyed by the
        // empty string; that key serves as the fallback further down.
        string langText = string.Empty;
        while(reader.Read()) {
            switch(reader.NodeType) {
                case XmlNodeType.Element:
                    if("SubItem" == reader.Name) {
                        // GetAttribute returns null when a SubItem has no LangId, and the Add
                        // below then throws on the null key.
                        langText = reader.GetAttribute("LangId");
                    }
                    break;
                case XmlNodeType.Text:
                    // Only Text nodes are collected; whitespace between elements arrives as a
                    // different node type and falls through the switch. Each literal backslash-n
                    // pair in the XML becomes a real line break. A second text for the same LangId
                    // within one Item makes Add throw.
                    subItem.Add(langText, reader.Value.Replace("\\n", "\n"));
                    break;
                case XmlNodeType.EndElement:
                    // Only the closing tag of Item ends the entry; closing SubItem tags fall
                    // through to the next Read.
                    if("Item" == reader.Name) {

                        string itemValue = string.Empty;
                        // Keys are compared exactly, so the LangId attribute must spell the enum
                        // name, for example zh_TW and not zh-TW.
                        if(subItem.TryGetValue(_currLangId.ToString(), out itemValue)) {
                            string tmp;
                            if(_items.TryGetValue(id, out tmp)) {
                                // A later Item repeating a StringId that already has a value is
                                // logged and ignored here, so the first one in the file wins.
                                Debug.Log("Key 충돌 key=" + id);
                            }
                            else {
                                _items.Add(id, itemValue);
                            }
                        
                        }
                        //현재 Lang에 해당되는 스트링이 없을 경우는 공백문자로 채움
                        else if(subItem.TryGetValue(string.Empty, out itemValue)) {
                            // Unlike the branch above, this branch and the next insert with Add
                            // directly, so a repeated id that reaches them throws
                            // ArgumentException.
                            _items.Add(id, itemValue);
                        }
                        else {
                            // With neither a matching nor an untagged text, the id still gets an
                            // entry. GetItem therefore returns an empty string for it rather than
                            // errorString.
                            _items.Add(id, string.Empty);
                        }

                        // Returning leaves the reader on the Item end tag, so the next Read in
                        // LoadFromXml moves on to whatever follows.
                        return;
                    }
                    break;
            }
        }
    }

    //스트링 테이블내부에 다른 스트링참조 (ex)desc={0} and {[Str_탄창]}
    protected void ParseStringTags() {
        // Visits every integer from Null to Count - 1, about 130 thousand, including the empty
        // gaps between blocks, where TryGetValue simply misses. It iterates ids rather than the
        // dictionary, so rewriting values in place during the loop is allowed.
        StringId id;

        for(id = StringId.Null; id < StringId.Count; ++id) {
            string text;
            if(_items.TryGetValue(id, out text)) {
                // _currLangId is already set during loading, so the GetItem calls made while
                // expanding never start another Refresh.
                _items[id] = ParseStringTag(text, 0);
            }
        }
    }

    /// <summary>
    /// Finds the first [ at or after index and the first ] after it. If the text between them names
    /// a StringId, every occurrence of that tag is replaced with GetItem's value, and scanning
    /// restarts at the same position so tags inside the inserted text are expanded too. Otherwise
    /// scanning continues after the ]. Example: with Common_GameName stored as Box, "Play
    /// [Common_GameName] {0}" becomes "Play Box {0}", and "[x] [Common_GameName]" skips [x] and
    /// resumes at index 3.
    /// </summary>
    protected string ParseStringTag(string src, int index) {
        int s = src.IndexOf("[", index);
        // No [ left means nothing more to expand, and the string is returned as built so far.
        if(s == -1) {
            return src;
        }
        
        int e = src.IndexOf("]", s);
        // A [ with no closing ] after it also ends the scan, leaving the rest of the text
        // unchanged.
        if(e == -1) {
            return src;
        }

        string result = src;

        string tagString = src.Substring(s+1, e-s-1);
        if(StringTable.StringId.IsDefined(typeof(StringId), tagString)) {
            StringId id = (StringId)System.Enum.Parse(typeof(StringId), tagString);
            // A defined id with no entry yields errorString, so [Test1] becomes [ERROR] when Test1
            // is absent. The rescan from s then finds [ERROR], sees that ERROR is not a member,
            // and moves past it.
            string text = GetItem(id);
            // Replace substitutes every occurrence of this tag in the string at once, not just the
            // one at s.
            result = src.Replace(string.Format("[{0}]", tagString), text);
            return ParseStringTag(result, s);
        }
        else {
            return ParseStringTag(result, e+1);
        }
    }

    /// <summary>
    /// Lookup by member name. An unknown or differently cased name returns errorString at once,
    /// without triggering the lazy load; a known name goes through GetItem(StringId).
    /// </summary>
    public string GetItem(string stringId) {
        if(StringId.IsDefined(typeof(StringId), stringId)) {
            StringId id = (StringId)System.Enum.Parse(typeof(StringId), stringId);
            return GetItem(id);
        }
        
        return StringTable.errorString;
    }

    /// <summary>
    /// Returns the loaded value for stringId, or errorString ([ERROR] unless reassigned) when the
    /// table has no entry. An entry stored as an empty string comes back as it is, so an empty
    /// result and errorString mean different things.
    /// </summary>
    public string GetItem(StringId stringId) {
        // Lazy first load: if no Refresh has happened yet, for example when this is called before
        // this component's Awake, it loads defaultLangId. At that point defaultLangId is still the
        // serialized inspector value.
        if(_currLangId == LangId.Count) {
            Refresh(defaultLangId);
        }

        string result;
        if(_items.TryGetValue(stringId, out result)) {
            return result;
        }

        return StringTable.errorString;
    }

    /// <summary>
    /// Maps MaldivesBinding.systemLanguage to a LangId only when the string is exactly a member
    /// name such as ja_JP. Any other value, such as ja-JP or Japanese, leaves en_US.
    /// </summary>
    private LangId GetDefaultLangFromSystemLang() {
        LangId langId = LangId.en_US;

        string sysLang = MaldivesBinding.systemLanguage;

        if(LangId.IsDefined(typeof(LangId), sysLang)) {
            langId = (LangId)System.Enum.Parse(typeof(LangId), sysLang);
        }

        return langId;
    }

    /// <summary>
    /// Order matters: the instance is published first, then the default language is computed, and
    /// only then does Refresh load it. _defaultLangId and _currLangId therefore agree afterwards,
    /// and OnDrawGizmos sees nothing to reload. With ExecuteInEditMode this also runs when the
    /// editor loads the component.
    /// </summary>
    private void Awake() {
        _instance = this;
        _defaultLangId = GetDefaultLangFromSystemLang();
        Refresh(_defaultLangId);
    }

    /// <summary>
    /// Editor upkeep while not playing. When the Scene view draws gizmos, this re-publishes the
    /// component as the instance. It reloads from XML only when defaultLangId differs from the
    /// loaded language, for example after the default is changed in the inspector or while
    /// _currLangId is still Count. Editing only the XML asset does not trigger a reload here.
    /// </summary>
    private void OnDrawGizmos() {
        if( Application.isPlaying ) {
            return;
        }

        _instance = this;

        if( _currLangId != defaultLangId ) {
            // Goes through instance, which the line above has just set to this component, so it
            // refreshes this table.
            StringTable.instance.Refresh(defaultLangId);
        }
    }

    /// <summary>
    /// Sets the static _instance back to null, so instance no longer hands out this component.
    /// </summary>
    private void OnDestory() {
        _instance = null;
    }
}
