using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Issue 12: purchases and receipts, ads and offers, analytics, push, review, memory, banners, security, platform paths.
public class PlatformTests : IDisposable
{
	readonly ServerStub Server = Play.StartServer();

	public void Dispose()
	{
		Thread.Sleep(300); // the answers to requests already sent go out before the server closes
		Server.Stop();
		RalratiaBinding.TestStoreAnswersPaid = false;
		Engine.Platform = RuntimePlatform.Android;
		Engine.Language = SystemLanguage.English;
	}

	// A registered player on the main menu; returns all the game printed on the way.
	static string Menu(RuntimePlatform platform = RuntimePlatform.Android)
	{
		Engine.Platform = platform;
		TextWriter console = Console.Out;
		StringWriter boot = new StringWriter();
		Console.SetOut(boot);
		try { Play.Boot(); }
		finally { Console.SetOut(console); }
		string shown = boot + Play.Do("show") + Play.Register() + Play.Do("wait 2");
		for (int i = 0; i < 5 && Commands.IsShown("UIMessageBox"); i++) shown += Play.Do("UIMessageBox/Close Press", "wait 1"); // notice, sale, daily event
		return shown + Play.Do("show");
	}

	// An arcade match played out (the idle player loses on points, corners skipped) up to the first popup of its result.
	static string Match()
	{
		string log = Play.Do("Panel_Main_Village/Arcade Press", "UIMessageBox/OK Press", "Panel_Main_Play_Exhibition/Start Press", "wait 1",
			"Panel_AD/Next Press", "wait 5", "PopupTutorial/Next Press");
		for (int round = 0; round < 5 && !log.Contains("GameResult"); round++)
			log += Play.Do("wait 120") + (Commands.IsShown("Panel_InGame_Corner") ? Play.Do("Panel_InGame_Corner/Skip Press") : "");
		return log + Play.Do("show");
	}

	bool Logged(string text)
	{
		for (int i = 0; i < 100 && !Server.Requests.Any(r => r.Contains(text)); i++) { Engine.Frame(); Thread.Sleep(20); }
		return Server.Requests.Any(r => r.Contains(text));
	}

	[Fact]
	public void UnpaidStoreClosesTheWaitingBoxAndAddsNothing()
	{
		Menu();
		string shown = Play.Do("Panel_Main_Village/BuyCoins Press", "PopupGetCoin/Coin1 Press", "show");
		Assert.Contains("purchase com.example.boxing.coin1: cancelled", shown);
		Assert.DoesNotContain("Purchasing...", shown);
		Assert.DoesNotContain("PopupGetCoin", shown.Substring(shown.LastIndexOf("cancelled")));
		Assert.False(PlayerPrefs.HasKey("GameMoney"));
	}

	[Fact]
	public void PaidStoreAddsThePackSavesItAndReportsTheReceipt()
	{
		Menu();
		int coins = SaveData.GetCoin();
		RalratiaBinding.TestStoreAnswersPaid = true;
		string shown = Play.Do("Panel_Main_Village/BuyCoins Press", "PopupGetCoin/Coin2 Press", "show");
		Assert.Contains("Purchase complete.", shown);
		Assert.Contains("[Flurry] logEvent com.example.boxing.coin2 Level=1", shown);
		Assert.Equal(coins + 40000, PlayerPrefs.GetInt("GameMoney", 0));
		Assert.True(Logged("CSBuyItemReg uuid=" + RalratiaADBinding.getUUID() + " type=2 item=com.example.boxing.coin2"));
	}

	[Fact]
	public void PaidStoreOnIOSAddsStarsAndSendsTheReceipt()
	{
		Menu(RuntimePlatform.IPhonePlayer);
		int stars = SaveData.GetTallenor();
		RalratiaBinding.TestStoreAnswersPaid = true;
		string shown = Play.Do("GUIEventHandler PopupBuyCash", "PopupGetCash/Cash2 Press", "show");
		Assert.Contains("Purchase complete.", shown);
		Assert.Equal(stars + 60, PlayerPrefs.GetInt("Cash", 0));
		Assert.True(Logged("BUY_ITEM_REG_V3 uuid=" + RalratiaADBinding.getUUID()));
	}

	[Fact]
	public void FreeBuildShowsTheStartAdAndTheAdPanelBeforeAMatch()
	{
		Assert.Contains("[AdOnAppStart(Clone)] \"Advertisement\"", Menu());
		string shown = Play.Do("Panel_Main_Village/Arcade Press", "UIMessageBox/OK Press", "Panel_Main_Play_Exhibition/Start Press", "wait 1", "show");
		Assert.Contains("[GUICamera/AdEffect(Clone)] \"Advertisement\"", shown);
		Assert.Contains("buttons: Buy, Next", shown);
		Assert.Contains("Get the full version", Play.Do("Panel_AD/Buy Press", "show"));
		Assert.Contains("[Colog] GameStart mode=QUICK_MATCH", Play.Do("Popup_BuyFull/OK Press", "Panel_AD/Next Press"));
	}

	[Fact]
	public void OfferWallOpensAndAGiftFromTheSdkAddsStarsWithItsPopup()
	{
		Menu();
		Assert.Contains("offer wall opened and closed: no reward", Play.Do("Panel_Main_Village/CPI Press"));
		int stars = SaveData.GetTallenor();
		string shown = Play.Do("RalratiaADListener onGetGift {\"gift\":[{\"name\":\"VC1\",\"value\":\"5\"}]}", "show");
		Assert.Contains("\"Reward\" \"You received 5 Stars.\"", shown);
		Assert.Equal(stars + 5, PlayerPrefs.GetInt("Cash", 0));
	}

	[Fact]
	public void AnalyticsLogTheSessionAndTheMatch()
	{
		Assert.Contains("[Flurry] onStartSession FLURRY", Menu());
		string played = Match();
		Assert.Contains("[Flurry] logEvent MODE_ARCADE", played);
		Assert.Contains("[Colog] GameResult enemy=Rocky won=False ko=False", played);
		Assert.Contains("[Flurry] endTimedEvent TotalPlayTime", Play.Do("pause"));
	}

	[Fact]
	public void LocalPushIsRegisteredOnCheckInAndTheOptionTurnsItOff()
	{
		Menu();
		string shown = Play.Do("Panel_Main_Village/DailyEvent Press", "wait 2", "UIMessageBox/OK Press", "wait 1", "Panel_DailyEvent/Attend Press");
		Assert.Contains("local push 12341 in", shown);
		Play.Do("Panel_Popup_DailyEvent_Reward/OK Press", "Panel_Main_Village/Option Press");
		PlayerPrefsX.SetLong("NotificationLeage", DateTime.UtcNow.AddHours(1).ToBinary()); // as an event league's award leaves it
		Assert.Contains("local push 12341 cancelled", Play.Do("Panel_Main_Option/LocalPush Press"));
		shown = Play.Do("Panel_Main_Option/LocalPush Press"); // both come back, each under its own id (issue 17)
		Assert.True(shown.Contains("local push 12341 in") && shown.Contains("local push 12342 in"), shown);
	}

	// Issue 17: the Stats panel's Game Center button shows the leaderboards.
	[Fact]
	public void StatsGameCenterButtonShowsTheLeaderboardsOnIos()
	{
		Menu(RuntimePlatform.IPhonePlayer);
		Assert.Contains("[GameCenter] leaderboards shown and closed", Play.Do("Panel_Main_Village/Stats Press", "wait 1", "Panel_Main_Stats/GameCenter Press"));
	}

	[Fact]
	public void ReviewPromptOpensTheStorePageUpToTheCountAndTheNativeOnePaysCoins()
	{
		Menu();
		Assert.Contains("\"Enjoying the game?\"", Match());
		Assert.Contains("OpenURL http://127.0.0.1:" + Server.HttpPort + "/review", Play.Do("UIMessageBox/OK Press"));
		Assert.Equal(3, PlayerPrefs.GetInt("Review/Showed"));
		Assert.False(SaveData.IsReviewTime());
		int coins = SaveData.GetCoin();
		Assert.Contains("OpenURL", Play.Do("NativeMessageHandler ReviewPopupOK ok"));
		Assert.Equal(coins + 1000, PlayerPrefs.GetInt("GameMoney", 0));
	}

	[Fact]
	public void MemoryWarningAndReturnToTheVillageWithManyResourcesUnload()
	{
		Menu();
		Play.Do("Panel_Main_Village/BuyCoins Press");
		Assert.NotEqual(0, ResourceManager.numModel);
		Assert.Contains("ResourceManager.UnloadALL Complete", Play.Do("NativeMessageHandler applicationDidReceiveMemoryWarning"));
		Assert.Equal(0, ResourceManager.numModel);
		foreach (string tag in new[] { "PopupGetCoin", "PopupGetCash", "PopupBoostCoin", "PopupBoostXp", "PopupGetLevel", "PopupStatusUpgrade",
			"PopupSkillSelect", "PopupSkillUpgrade", "PopupUnlockedSkills", "PopupUnlockedItems", "PopupAchievement", "PopupTutorial",
			"PopupHospital", "PopupLeagueAward", "Panel_Main_Stats", "Panel_Main_Option" })
			GUIEventHandler.instance.GetRuntimePanel(tag);
		Assert.True(15 < ResourceManager.numModel);
		Play.Do("Panel_Main_Village/Mission Press", "wait 1", "Panel_Main_Achievement/Back Press", "wait 1");
		Assert.Equal(0, ResourceManager.numModel);
	}

	[Fact]
	public void BannersPolicyAndRatingIconFollowTheCode()
	{
		string shown = Menu();
		Assert.Contains("banner 1 hidden", shown);
		Assert.Contains("banner 2 shown and closed", shown);
		Assert.Contains("privacy policy shown and closed", Play.Do("Panel_Main_Village/PrivacyPolicy Press"));
		Assert.Throws<Exception>(() => Commands.Object("Panel_Main_Village/RatingIcon"));
		Engine.Language = SystemLanguage.Korean;
		Assert.DoesNotContain("PrivacyPolicy,", Menu());
		Assert.NotNull(Commands.Object("Panel_Main_Village/RatingIcon"));
	}

	[Fact]
	public void SecurityMonitorReportsNothingAndAReportQuitsTheProgram()
	{
		Assert.Contains("[Security] monitor started: no tampering found", Menu());
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(GameStart).Assembly.Location + "\" \"" + Path.GetTempFileName() + "\"")
			{ RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = Engine.DataPath };
		using (Process game = Process.Start(start))
		{
			game.StandardInput.WriteLine("GameManager NotifySecurityMessage");
			game.StandardInput.WriteLine("show");
			game.StandardInput.Close();
			string output = game.StandardOutput.ReadToEnd();
			game.WaitForExit();
			Assert.Contains("> GameManager NotifySecurityMessage", output);
			Assert.DoesNotContain("> show", output);
			Assert.NotEqual(0, game.ExitCode);
		}
	}

	[Fact]
	public void IOSProfileCallbackLoadsTheGameAndGetIPhoneSettingsFinishes()
	{
		Engine.Platform = RuntimePlatform.IPhonePlayer;
		GameStart.Boot(Path.GetTempFileName());
		Engine.Frame();
		RalratiaiOSListener.onStateChange(Ralratia.eProfileState.fetch_fail); // as the plug-in reports a failed profile fetch
		Engine.RunSeconds(0.1f);
		Assert.NotNull(GameObject.Find("GameManager"));
		Assert.Equal("Done", GameObject.Find("DeviceSettings").GetComponent<PlayMakerFSM>().ActiveStateName);
	}
}
