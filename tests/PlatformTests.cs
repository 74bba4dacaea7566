/*
 * Drives the game through Play's scripted commands against a local server stub, and checks what
 * the platform integrations print and what they save to PlayerPrefs. Each instance starts its own
 * stub through the Server field. Dispose stops the stub and puts back the shared statics: the test
 * store's answer, the platform and the language. Menu reaches the main menu on a chosen platform,
 * and Match plays an arcade fight up to its result. Logged polls the stub's recorded requests
 * while stepping engine frames, because a report may reach the server only some frames after the
 * action that sends it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Purchases and receipts, ads and offers, analytics, push, review, memory, banners, platform paths.
public class PlatformTests : IDisposable
{
	/// <summary>
	/// Started when the instance is made. xUnit makes a new instance for every test, so each test
	/// has its own server, and Dispose stops it.
	/// </summary>
	readonly ServerStub Server = Play.StartServer();

	/// <summary>
	/// These statics outlive the instance. Without the reset, a test that set the store to answer
	/// paid, or switched to iPhone or Korean, would carry that into whichever test runs next.
	/// </summary>
	public void Dispose()
	{
		Play.StopServer();
		RalratiaBinding.TestStoreAnswersPaid = false;
		Engine.Platform = RuntimePlatform.Android;
		Engine.Language = SystemLanguage.English;
	}

	// A registered player on the main menu; returns all the game printed on the way.
	static string Menu(RuntimePlatform platform = RuntimePlatform.Android)
	{
		// Set before Play.Menu, so everything the game does on the way to the menu runs as on that
		// platform.
		Engine.Platform = platform;
		// The trailing show adds the screen's contents to the returned log, so callers can look
		// for banners and popups that are open at the menu.
		return Play.Menu() + Play.Do("show");
	}

	// An arcade match played out (the idle player loses on points, corners skipped) up to the first popup of its result.
	static string Match()
	{
		// Confirms the first-visit help box, starts the match, then passes the ad panel and the
		// tutorial popup. The waits give each panel time to open before its button is pressed.
		string log = Play.Do("Panel_Main_Village/Arcade Press", "UIMessageBox/OK Press", "Panel_Main_Play_Exhibition/Start Press", "wait 1",
			"wait 1", "Panel_AD/Next Press", "wait 5", "PopupTutorial/Next Press");
		// Each round waits 120 seconds of game time and skips the corner break if it is shown. It
		// stops after five rounds or once GameResult appears, so a match that never ends fails the
		// caller's asserts instead of hanging.
		for (int round = 0; round < 5 && !log.Contains("GameResult"); round++)
			log += Play.Do("wait 120") + (Commands.IsShown("Panel_InGame_Corner") ? Play.Do("Panel_InGame_Corner/Skip Press") : "");
		return log + Play.Do("show");
	}

	bool Logged(string text)
	{
		// Up to 100 tries, each stepping one frame and sleeping 20 ms, about two seconds in all.
		// It returns early once any recorded request contains the text.
		for (int i = 0; i < 100 && !Server.Requests.Any(r => r.Contains(text)); i++) { Engine.Frame(); Thread.Sleep(20); }
		// Checked again after the loop, so the result is also true when the request landed during
		// the last sleep.
		return Server.Requests.Any(r => r.Contains(text));
	}

	[Fact]
	public void UnpaidStoreClosesTheWaitingBoxAndAddsNothing()
	{
		Menu();
		string shown = Play.Do("Panel_Main_Village/BuyCoins Press", "PopupGetCoin/Coin1 Press", "show");
		// TestStoreAnswersPaid is still false here, so the store cancels. The assertions then
		// check that the waiting box is gone and that the coin popup does not come back after the
		// cancel message.
		Assert.Contains("purchase com.example.boxing.coin1: cancelled", shown);
		Assert.DoesNotContain("Purchasing...", shown);
		Assert.DoesNotContain("PopupGetCoin", shown.Substring(shown.LastIndexOf("cancelled")));
		// No GameMoney key at all means the cancel wrote nothing to the saved gold, not even the
		// old amount.
		Assert.False(PlayerPrefs.HasKey("GameMoney"));
	}

	[Fact]
	public void PaidStoreAddsThePackSavesItAndReportsTheReceipt()
	{
		Menu();
		int coins = SaveData.GetCoin();
		// Set after Menu, so only this purchase is answered as paid.
		RalratiaBinding.TestStoreAnswersPaid = true;
		string shown = Play.Do("Panel_Main_Village/BuyCoins Press", "PopupGetCoin/Coin2 Press", "show");
		Assert.Contains("Purchase complete.", shown);
		Assert.Contains("[Flurry] logEvent com.example.boxing.coin2 Level=1", shown);
		Assert.Equal(coins + 40000, PlayerPrefs.GetInt("GameMoney", 0));
		// The receipt report carries the device UUID and type 2. Logged waits for it because it
		// reaches the stub after the purchase has completed.
		Assert.True(Logged("CSBuyItemReg uuid=" + RalratiaADBinding.getUUID() + " type=2 item=com.example.boxing.coin2"));
	}

	[Fact]
	public void PaidStoreOnIOSAddsStarsAndSendsTheReceipt()
	{
		Menu(RuntimePlatform.IPhonePlayer);
		// Zero stars makes the level-up fail, which leads to the star shop.
		SaveData.SetTallenor(0);
		RalratiaBinding.TestStoreAnswersPaid = true;
		Play.Do("Panel_Main_Village/Stats Press", "wait 1", "Panel_Main_Stats/LevelUp Press", "PopupGetLevel/Training Press");
		Assert.Contains("\"Not enough Stars.\"", Play.Do("show"));
		// Yes on the not-enough box opens the cash popup, and Cash2 takes the stars from 0 to 60.
		string shown = Play.Do("UIMessageBox/Yes Press", "PopupGetCash/Cash2 Press", "show");
		Assert.Contains("Purchase complete.", shown);
		Assert.Equal(60, PlayerPrefs.GetInt("Cash", 0));
		Assert.True(Logged("BUY_ITEM_REG_V3 uuid=" + RalratiaADBinding.getUUID()));
	}

	[Fact]
	public void FreeBuildShowsTheStartAdAndTheAdPanelBeforeAMatch()
	{
		// A boot without a registered player still shows the start ad.
		Assert.Contains("[AdOnAppStart(Clone)] \"Advertisement\"", Play.Boot() + Play.Do("show"));
		Play.Register();
		Play.Answer();
		string shown = Play.Do("Panel_Main_Village/Arcade Press", "UIMessageBox/OK Press", "Panel_Main_Play_Exhibition/Start Press", "wait 1", "show");
		Assert.Contains("[GUICamera/AdEffect(Clone)] \"Advertisement\"", shown);
		Assert.Contains("buttons: Buy, Next", shown);
		// Buy on the ad panel opens the full-version popup. Its OK leads back to the ad panel,
		// whose Next starts the quick match.
		Assert.Contains("Get the full version", Play.Do("Panel_AD/Buy Press", "show"));
		Assert.Contains("[Colog] GameStart mode=QUICK_MATCH", Play.Do("Popup_BuyFull/OK Press", "wait 1", "Panel_AD/Next Press"));
	}

	[Fact]
	public void OfferWallOpensAndAGiftFromTheSdkAddsStarsWithItsPopup()
	{
		Menu();
		Assert.Contains("offer wall opened and closed: no reward", Play.Do("Panel_Main_Village/CPI Press"));
		int stars = SaveData.GetTallenor();
		// SendMessage calls onGetGift by name on the listener object. The JSON names VC1 with
		// value 5, and the game counts that value as stars.
		GameObject.Find("RalratiaADListener").SendMessage("onGetGift", "{\"gift\":[{\"name\":\"VC1\",\"value\":\"5\"}]}"); // the SDK's callback
		// The half-second wait lets the reward popup open before show.
		string shown = Play.Do("wait 0.5", "show");
		Assert.Contains("\"Reward\" \"You received 5 Stars.\"", shown);
		Assert.Equal(stars + 5, PlayerPrefs.GetInt("Cash", 0));
	}

	[Fact]
	public void AnalyticsLogTheSessionAndTheMatch()
	{
		// The session start is logged during boot, so it is already in Menu's log.
		Assert.Contains("[Flurry] onStartSession FLURRY", Menu());
		string played = Match();
		Assert.Contains("[Flurry] logEvent MODE_ARCADE", played);
		Assert.Contains("[Colog] GameResult enemy=Rocky won=False ko=False", played);
		// Pausing ends the timed play-time event.
		Assert.Contains("[Flurry] endTimedEvent TotalPlayTime", Play.Do("pause"));
	}

	[Fact]
	public void LocalPushIsRegisteredOnCheckInAndTheOptionTurnsItOff()
	{
		Menu();
		string shown = Play.Do("Panel_Main_Village/DailyEvent Press", "wait 2", "UIMessageBox/OK Press", "wait 1", "Panel_DailyEvent/Attend Press");
		Assert.Contains("local push 12341 in", shown);
		Play.Do("Panel_Popup_DailyEvent_Reward/OK Press", "Panel_Main_Village/Option Press");
		// A NotificationLeage time one hour ahead gives a second pending notification, so turning
		// the option back on has two to restore.
		PlayerPrefsX.SetLong("NotificationLeage", DateTime.UtcNow.AddHours(1).ToBinary()); // as an event league's award leaves it
		// The first press turns the option off and cancels the check-in push, 12341.
		Assert.Contains("local push 12341 cancelled", Play.Do("Panel_Main_Option/LocalPush Press"));
		shown = Play.Do("Panel_Main_Option/LocalPush Press"); // both come back, each under its own id
		Assert.True(shown.Contains("local push 12341 in") && shown.Contains("local push 12342 in"), shown);
	}

	// The Stats panel's Game Center button shows the leaderboards.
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
		// OK opens the review page on the stub server's HTTP port.
		Assert.Contains("OpenURL http://127.0.0.1:" + Server.HttpPort + "/review", Play.Do("UIMessageBox/OK Press"));
		// After OK the shown count is already 3, and IsReviewTime then reports false.
		Assert.Equal(3, PlayerPrefs.GetInt("Review/Showed"));
		Assert.False(SaveData.IsReviewTime());
		int coins = SaveData.GetCoin();
		// The answer is sent by method name to the handler object, and OK pays 1000 gold.
		GameObject.Find("NativeMessageHandler").SendMessage("ReviewPopupOK", "ok"); // the native review popup's answer
		Assert.Equal(coins + 1000, PlayerPrefs.GetInt("GameMoney", 0));
	}

	[Fact]
	public void MemoryWarningAndReturnToTheVillageWithManyResourcesUnload()
	{
		Menu();
		// Opening the coin popup loads at least one model, so the unload below has something to
		// clear.
		Play.Do("Panel_Main_Village/BuyCoins Press");
		Assert.NotEqual(0, ResourceManager.numModel);
		Assert.Contains("ResourceManager.UnloadALL Complete", Play.Do("memorywarning"));
		Assert.Equal(0, ResourceManager.numModel);
		// Loading these sixteen panels through GetRuntimePanel takes the count past 15. Visiting
		// the achievements and going back to the village then unloads every one of them.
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
		// In English the rating icon does not exist, so looking it up throws. In Korean the
		// privacy policy button is gone from the menu and the icon is present.
		Assert.Throws<Exception>(() => Commands.Object("Panel_Main_Village/RatingIcon"));
		Engine.Language = SystemLanguage.Korean;
		Assert.DoesNotContain("PrivacyPolicy,", Menu());
		Assert.NotNull(Commands.Object("Panel_Main_Village/RatingIcon"));
	}

	[Fact]
	public void IOSProfileCallbackLoadsTheGameAndGetIPhoneSettingsFinishes()
	{
		Engine.Platform = RuntimePlatform.IPhonePlayer;
		// The boot stops before the title, so the profile callback can be sent by hand. The extra
		// frame runs the scene once before the callback.
		Play.Boot(untilTitle: false);
		Engine.Frame();
		RalratiaiOSListener.onStateChange(Ralratia.eProfileState.fetch_fail); // as the plug-in reports a failed profile fetch
		Engine.RunSeconds(0.1f);
		Assert.NotNull(GameObject.Find("GameManager"));
		// DeviceSettings' state machine reaches Done, so getting the iPhone settings finishes even
		// after a failed profile fetch.
		Assert.Equal("Done", GameObject.Find("DeviceSettings").GetComponent<PlayMakerFSM>().ActiveStateName);
	}
}
