using System;
using System.Linq;
using Xunit;

// The jobs that talk to the game's servers (issue 7), played from the start with the server stand-in running
// in-process on the ports of Resources/setting.xml, or with none running.
public class ServerTests
{
	// A new player registered through the start's panels; the menu then shows the notices that follow.
	static string NewPlayer()
	{
		string prefs = Play.Boot();
		Play.Do("A_Title/TouchToStart Press", "wait 1", "UIMessageBox/OK Press", "type PanelPlayerName/nameInput tester1",
			"PanelPlayerName/Next Press", "PanelPlayerCountry/Next Press", "UIMessageBox/OK Press", "wait 3");
		return prefs;
	}

	// Confirms the menu's popups (notice, gifts, sales) one by one until one shows the text; returns what is shown.
	static string OkUntil(string text)
	{
		string shown = Play.Do("show");
		for (int i = 0; i < 5 && !shown.Contains(text); i++) shown = Play.Do("UIMessageBox/OK Press", "wait 1", "show");
		return shown;
	}

	static ServerStub _server;

	static bool Logged(string text) { return _server.Requests.Any(r => r.Contains(text)); }

	static void Run(System.Action play, string state = null)
	{
		_server = Play.StartServer(state);
		try { play(); }
		finally { _server.Stop(); }
	}

	[Fact]
	public void DailyAttendanceGivesTheDaysRewardOnceAndConfirmsIt() => Run(() =>
	{
		NewPlayer();
		// The check armed after the title shows the event's message by itself.
		Assert.Contains("Daily attendance: come every day", OkUntil("Daily attendance: come every day"));
		Play.Do("UIMessageBox/Close Press", "Panel_Main_Village/DailyEvent Press", "wait 1", "UIMessageBox/OK Press", "wait 1");
		int gold = SaveData.GetMoney(false);
		Assert.Contains("You received Gold.", Play.Do("Panel_DailyEvent/Attend Press", "wait 1", "show"));
		Assert.Equal(gold + 500, SaveData.GetMoney(false));
		Play.Do("Panel_Popup_DailyEvent_Reward/OK Press", "wait 6");
		Assert.True(Logged("ItemRecvComplete attendIdx=1"));
		Assert.Contains("Come back tomorrow.", Play.Do("GUIEventHandler OnEventAttendButton", "wait 1", "show"));
		Assert.True(Logged("UserAttend attendIdx=2 uuid=" + RalratiaHelper.getCSCode() + " result=1"));
		Assert.Equal(gold + 500, SaveData.GetMoney(false));
	});

	// Issue 17: the server stand-in started again from its state file remembers the day's check-in.
	[Fact]
	public void TheDaysCheckInOutlastsARestartOfTheServer()
	{
		string state = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json"), prefs = null;
		Func<string> checkIn = () => Play.Do("UIMessageBox/Close Press", "Panel_Main_Village/DailyEvent Press", "wait 1", "UIMessageBox/OK Press", "wait 1",
			"Panel_DailyEvent/Attend Press", "wait 1", "show");
		Run(() => { prefs = NewPlayer(); OkUntil("Daily attendance"); Assert.Contains("You received Gold.", checkIn()); }, state);
		Run(() =>
		{
			Play.Boot(prefs);
			Play.Do("A_Title/TouchToStart Press", "wait 2");
			OkUntil("Daily attendance");
			Assert.Contains("Come back tomorrow.", checkIn());
		}, state);
	}

	[Fact]
	public void NoticeShowsOnceAndNoGiftShowsNothing() => Run(() =>
	{
		NewPlayer();
		Assert.Contains("\"Notice\" \"Notice of " + DateTime.UtcNow.ToString("yyyy-MM-dd"), Play.Do("show"));
		string next = Play.Do("UIMessageBox/OK Press", "wait 1", "show");
		Assert.DoesNotContain("You received", next);
		Assert.Contains("TCP publisher CSRequestGift uuid=" + RalratiaHelper.getCSCode() + " gifts=", _server.Requests);
		Assert.DoesNotContain("Notice", Play.Do("UIMessageBox/Close Press", "Panel_Main_Village/Option Press", "Panel_Main_Option/Back Press", "wait 1", "show"));
	});

	[Fact]
	public void GiftWaitingOnServerLandsInTheSave() => Run(() =>
	{
		Environment.SetEnvironmentVariable("DEVICE_ID", "gift-test-device");
		try
		{
			_server.QueueGift("gift-test-device", 1, 700);
			NewPlayer();
			int gold = SaveData.GetMoney(false);
			Assert.Contains("You received 700 Gold.", OkUntil("You received"));
			Play.Do("UIMessageBox/OK Press");
			Assert.Equal(gold + 700, SaveData.GetMoney(false));
		}
		finally { Environment.SetEnvironmentVariable("DEVICE_ID", null); }
	});

	[Fact]
	public void EventLeagueAndGachaListLoadAtStart() => Run(() =>
	{
		NewPlayer();
		Assert.True(Logged("GET /Time/GetTime") && Logged("POST /gacha_rev3/info GAME_ID=PH"));
		Assert.Contains("Weekly Cup ", Play.Do("show"));
		Assert.True(GameManager.eventLeagueManager.EventLeagueActive());
		UIPanelGachaShop.GachaShopItem[] shops = null;
		GachaHelper.Instance.RequestGachaShopInfo((result, list) => shops = list);
		Play.Do("wait 1");
		Assert.Equal(new[] { "Gold Capsule", "Star Capsule", "Shirt Capsule", "Set Capsule", "Booster Capsule" }, shops.Where(s => s.IsAvailable).Select(s => s.DispName));
	});

	[Fact]
	public void WithoutServerEachJobTakesItsErrorPathAndTheGameGoesOn()
	{
		NewPlayer();
		string menu = Play.Do("show");
		Assert.Contains("No event league now", menu);
		Assert.DoesNotContain("Notice", menu);
		Assert.Equal("네트워크 에러", NetworkGO.instance.retMessage);
		Assert.Contains("Could not reach the event server.", Play.Do("UIMessageBox/OK Press", "Panel_Main_Village/DailyEvent Press", "wait 2", "show"));
		// A purchase the store answered paid is kept although its receipt cannot be registered.
		int gold = SaveData.GetMoney(false);
		RalratiaBinding.TestStoreAnswersPaid = true;
		try { Play.Do("UIMessageBox/OK Press", "Panel_Main_Village/BuyCoins Press", "PopupGetCoin/Coin1 Press", "wait 2"); }
		finally { RalratiaBinding.TestStoreAnswersPaid = false; }
		Assert.Equal(gold + 10000, SaveData.GetMoney(false));
		Assert.Contains("Panel_Main_Village", Play.Do("UIMessageBox/OK Press", "show"));
	}
}
