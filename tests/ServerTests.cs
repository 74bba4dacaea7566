using System;
using System.Linq;
using Xunit;

// The jobs that talk to the game's servers, played from the start with the server stand-in running
// in-process, or with none running.
public class ServerTests
{
	// A new player registered through the start's panels; the menu then shows the notices that follow.
	static string NewPlayer()
	{
		Play.Boot();
		Play.Register("tester1");
		Play.Do("wait 2");
		return Play.Prefs;
	}

	// Answers the menu's popups (notice, gifts, sales) one by one until one shows the text; returns what is shown.
	static string OkUntil(string text)
	{
		string shown = "";
		Play.Answer(() => (shown = Play.Do("show")).Contains(text));
		return shown;
	}

	static ServerStub _server;

	static bool Logged(string text) { return _server.Requests.Any(r => r.Contains(text)); }

	static void Run(System.Action play, string state = null)
	{
		Play.WithServer(server => { _server = server; play(); }, state);
	}

	// The day's check-in pays once and is confirmed; the same device, on a new save and with the server stand-in
	// started again from its state file, is told when it may check in next and has no Attend button.
	[Fact]
	public void DailyAttendanceGivesTheDaysRewardOnceAndConfirmsIt()
	{
		string state = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json"), device = null;
		Func<string> daily = () => Play.Do("Panel_Main_Village/DailyEvent Press", "wait 1", "UIMessageBox/OK Press", "wait 1", "show");
		Run(() =>
		{
			NewPlayer();
			device = RalratiaADBinding.getUUID();
			// The check armed after the title shows the event's message by itself.
			Assert.Contains("Daily attendance: come every day", OkUntil("Daily attendance: come every day"));
			Play.Do("UIMessageBox/Close Press");
			daily();
			int gold = SaveData.GetMoney(false);
			Assert.Contains("You received 500 Gold.", Play.Do("Panel_DailyEvent/Attend Press", "wait 1", "show"));
			Assert.Equal(gold + 500, SaveData.GetMoney(false));
			Play.Do("Panel_Popup_DailyEvent_Reward/OK Press", "wait 6");
			Assert.True(Logged("ItemRecvComplete attendIdx=1"));
			Assert.Contains("\"Next check-in in ", daily());
		}, state);
		Run(() =>
		{
			string prefs = System.IO.Path.GetTempFileName();
			System.IO.File.WriteAllText(prefs, "s\tRalratia/DeviceUUID\t" + device + "\n");
			Play.Boot(prefs);
			Play.Register("tester1");
			OkUntil("Daily attendance");
			string shown = Play.Do("UIMessageBox/Close Press") + daily();
			Assert.Contains("\"Next check-in in ", shown);
			Assert.DoesNotContain("Attend,", shown);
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
	public void EventLeagueAndGachaListAreAskedForAtStart() => Run(() =>
	{
		NewPlayer();
		Assert.True(Logged("GET /Time/GetTime") && Logged("POST /gacha_rev3/info GAME_ID=PH") && Logged("GET /event/RequestEventLeague"));
	});

	[Fact]
	public void WithoutServerEachJobTakesItsErrorPathAndTheGameGoesOn()
	{
		NewPlayer();
		string menu = Play.Do("show");
		Assert.Contains("No event league now", menu);
		Assert.DoesNotContain("Notice", menu);
		Assert.Equal("네트워크 에러", NetworkGO.instance.retMessage);
		Play.Answer();
		Assert.Contains("Could not reach the event server.", Play.Do("Panel_Main_Village/DailyEvent Press", "wait 2", "show"));
	}
}
