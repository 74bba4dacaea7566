using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Career league, its matches and award, event league and its award, through the start's scene with the
// server stand-in in-process; the bouts played are won by touch commands.
public class LeagueTests
{
	/// <summary>
	/// Name of the standings panel; its buttons are addressed as this name plus "/Button".
	/// </summary>
	const string Ranking = "Panel_Main_Play_Career_Ranking";

	// The village's league buttons follow the unlock and the server's league on their next showing; the play panel's
	// are always there.
	static string ToLeague(params string[] more) { return Play.Do(new[] { "Panel_Main_Village/Play Press", "Panel_Main_Play/League Press" }.Concat(more).ToArray()); }
	/// <summary>
	/// The navigation presses and the extra commands go into one Play.Do call, so the returned text
	/// covers everything shown along the way.
	/// </summary>
	static string ToEvent(params string[] more) { return Play.Do(new[] { "Panel_Main_Village/Play Press", "Panel_Main_Play/EventLeague Press" }.Concat(more).ToArray()); }

	/// <summary>
	/// The job runs inside Play.WithServer with the menu already open; it gets the server so it can
	/// inspect the requests the game sent.
	/// </summary>
	static void Run(Action<ServerStub> job)
	{
		Play.WithServer(server =>
		{
			Play.Menu("tester");
			job(server);
		});
	}

	// A Silver League started from the menu (unlocked as an arcade win over Rocky leaves it), standings shown.
	static LeagueManager StartSilver()
	{
		// The unlock is written straight to the save data instead of being earned in the arcade.
		SaveData.SetLeagueUnlocked("SilverLeague", true);
		// The level popup's OK is pressed without choosing a level; "wait 2" lets the standings
		// come up before the manager is returned.
		ToLeague("Panel_Popup_LeagueSelect/Silver Press", "PopupLeagueNew/OK Press", "wait 2");
		return GameManager.leagueManager;
	}

	// One bout won by KO with jabs, hooks and uppercuts, then the result chain until the standings (or award) come back.
	static string Win(string next = Ranking + "/NextMatch Press")
	{
		// next is the press that opens the bout; callers that already pressed NextMatch themselves
		// pass "wait 0".
		Play.Do(next, "Panel_Main_Play_Career_NextMatch/Start Press", "wait 1", "Panel_AD/Next Press", "wait 2");
		// The loop has no body: each pass sends a tap and two swipes and stops once the output
		// mentions GameResult, or after 60 passes.
		for (int i = 0; i < 60 && !Play.Do("tap 300 320", "swipe 300 300 700 300", "swipe 300 200 400 500").Contains("GameResult"); i++) ;
		Play.Do("wait 3");
		Play.Answer(() => Commands.IsShown("Panel_Result"));
		Assert.False(Commands.IsShown("PopupBg")); // the result's Next comes after the last popup
		// Two "show"s: the result panel before Next, then the screen the chain ends on; callers
		// search both.
		return Play.Do("show", "Panel_Result/Next Press", "wait 1", "Panel_AD/Next Press", "wait 2", "show");
	}

	[Fact]
	public void CareerLeagueIsChosenStartedShownContinuedAndAbandoned()
	{
		Run(_ =>
		{
			SaveData.SetLeagueUnlocked("SilverLeague", true);
			// The notice flag makes the league screen open with the unlock message first.
			SaveData.SetNoticeNew("SilverLeague", true);
			Assert.Contains("\"Silver League unlocked!\"", ToLeague("show"));
			string select = Play.Do("UIMessageBox/OK Press", "Panel_Popup_LeagueSelect/Gold Press", "show");
			// A locked league shows its unlock hint and does not open the level popup.
			Assert.Contains("Gold=Off \"Beat Kenji in the arcade to unlock.\"", select);
			Assert.DoesNotContain("PopupLeagueNew", select);
			Assert.Contains("\"Silver League\" \"Rookie: prize 5000 gold, RedShirt\"", Play.Do("Panel_Popup_LeagueSelect/Silver Press", "show"));
			// The second level stays locked until the first is won, so OK only shows a message.
			Assert.Contains("\"Win the Rookie level first.\"", Play.Do("PopupLeagueNew/Level1 Press", "PopupLeagueNew/OK Press", "show"));
			string table = Play.Do("PopupLeagueNew/Level0 Press", "PopupLeagueNew/OK Press", "wait 2", "show");
			// The player's row: name, four zero counts, flag and an unchanged rank.
			Assert.Contains("\"Silver League (Rookie)\" \"tester\" \"0\" \"0\" \"0\" \"0\" 3DText_1st/_SP2_Flag=kr 3DText_1st/SP2_UpDown=Stay", table);
			Assert.Contains("\"0 / 3\"", table);
			Assert.Contains("\"Rookie: prize 5000 gold, RedShirt\"", Play.Do(Ranking + "/Info Press", "show"));
			Assert.Contains("\"Silver League round 0/3\"", Play.Do("PopupLeagueAward/Close Press", Ranking + "/Back Press", "wait 1", "show"));
			// With a league under way, the village's League button leads straight to the
			// standings.
			Assert.Contains(Ranking, Play.Do("Panel_Main_Village/League Press", "wait 1", "show"));
			Assert.Contains("\"Abandon the Silver League? Its record will be lost.\"", Play.Do(Ranking + "/Abandon Press", "show"));
			Assert.Contains("\"World Series\"", Play.Do("UIMessageBox/Yes Press", "wait 2", "show"));
			// Abandoning leaves no league ID at all, an empty string.
			Assert.Equal(string.Empty, GameManager.leagueManager.leagueID);
		});
	}

	[Fact]
	public void CareerMatchPlaysTheScheduledRivalAndCountsWinsLeavesAndCure()
	{
		Run(_ =>
		{
			SaveData.SetMatchCountNoMission(3); // the new league's first bout has a mission: "Uppercuts" (the test's seed)
			LeagueManager league = StartSilver();
			string rival = league.enemy.name;
			Assert.Contains("\"" + rival + "\"", Play.Do(Ranking + "/NextMatch Press", "show"));
			SaveData.SetNewestLeague("GoldLeague"); // a league unlock pending: its popup stops the chain as the others do
			string table = Win("wait 0");
			Assert.Contains("\"Mission complete!\" \"320 Gold\"", table); // its card on the result: the bout's uppercuts met it
			Assert.Contains("\"1 / 3\"", table);
			Assert.Equal(1, league.player.ko);
			Assert.Equal(1, league.GetEntryByName(rival).lose);
			// Each round has two bouts among four entries, so two losses in total after the first
			// round.
			Assert.Equal(2, Enumerable.Range(0, 4).Sum(i => league.GetEntryByIndex(i).lose)); // the other bout of the round too

			int earned = league.earnedMoney;
			// "back" during the bout asks whether to leave; the count shown is the one before this
			// leave.
			Play.Do(Ranking + "/NextMatch Press", "Panel_Main_Play_Career_NextMatch/Start Press", "wait 1", "Panel_AD/Next Press", "wait 1", "back");
			Assert.Contains("Leaves so far: 0 (at 3 the prize is lost)", Play.Do("show"));
			Play.Do("UIMessageBox/Yes Press", "wait 2");
			Assert.Equal(earned, league.earnedMoney); // a bout left earns nothing
			// The bout left counts as a leave and a loss, and the league still moves on to round
			// 2.
			Assert.Equal(1, SaveData.GetMatchLeaveCount());
			Assert.Equal(1, league.player.lose);
			Assert.Equal(2, league.curRound);

			// Low condition brings up the hospital prompt; 100 coins is exactly one treatment, so
			// the first one leaves 0 coins and condition at 60.
			SaveData.SetCondition(40);
			SaveData.SetCoin(100);
			Play.Do("Panel_Main_Village/League Press", "wait 1");
			Assert.Contains("\"Your condition is low. Go to the hospital?\"", Play.Do(Ranking + "/NextMatch Press", "show"));
			Assert.Contains("\"Treatment costs 100 gold.\" \"Restores 20% condition.\"", Play.Do("UIMessageBox/Yes Press", "show"));
			Play.Do("PopupHospital/OK Press");
			Assert.Equal(60, SaveData.GetCondition());
			Assert.Equal(0, SaveData.GetCoin());
			// An achievement popup is closed first; the second treatment then fails for lack of
			// gold and leaves condition unchanged.
			Assert.Contains("\"Not enough gold for the treatment.\"", Play.Do("PopupAchievementComplete/Close Press", Ranking + "/NextMatch Press",
				"UIMessageBox/Yes Press", "PopupHospital/OK Press", "show"));
			Assert.Equal(60, SaveData.GetCondition());
			// Declining the hospital goes on to the next match's panel.
			Assert.Contains("Panel_Main_Play_Career_NextMatch", Play.Do("UIMessageBox/OK Press", Ranking + "/NextMatch Press", "UIMessageBox/No Press", "wait 1", "show"));
		});
	}

	[Fact]
	public void AwardAfterTheFinalGivesItemsPrizeAndTheNextLevel()
	{
		Run(_ =>
		{
			LeagueManager league = StartSilver();
			// OnGameOver(true, false) stands in for a won bout, called until the league reaches
			// its award or nine times.
			for (int i = 0; i < 9 && !league.isAwarding; i++) league.OnGameOver(true, false); // the rounds and the final, won
			Assert.True(league.isAwarding);
			int coins = SaveData.GetCoin();
			Assert.Contains("\"RedShirt\" \"Congratulations!\" \"You won these items.\"", Play.Do(Ranking + "/NextMatch Press", "wait 3", "show"));
			Assert.Contains("Panel_Result", Play.Do("PopupLeagueAward/OK Press", "wait 1", "show"));
			Assert.Contains("\"World Series\"", Play.Do("Panel_Result/Next Press", "wait 1", "Panel_AD/Next Press", "wait 2", "show"));
			// Item 0 in the shop data is the award's item, now owned; the coins grow by the full
			// 5000 prize of first place.
			Assert.True(ShopData.instance.GetItemInfo(0).purchased);
			Assert.Equal(coins + 5000, SaveData.GetCoin());
			Assert.Equal(1, SaveData.GetLeagueLevel("SilverLeague"));
			Assert.True(SaveData.GetLeagueBestMoney("SilverLeague") >= 5000);
			Assert.True(league.finished);
		});
	}

	[Fact]
	public void EventLeagueStartsWithTheServersNpcsAndItsCooldownIsSkippedWithStars()
	{
		Run(_ =>
		{
			SaveData.SetLastleagueChampionLevel(5); // a champion of a league with more levels than this one
			Assert.Contains("\"Champion\" \"Start\" \"You can enter now.\"", ToEvent("show")); // its top level
			SaveData.SetLastleagueChampionLevel(-1);
			Play.Do("back");
			Assert.Contains("\"Rookie\" \"Start\" \"You can enter now.\"", ToEvent("show"));
			// The regulator steps between levels: Next shows the Pro level, Before goes back to
			// Rookie.
			Assert.Contains("\"Pro\" \"Next\" \"Pro\"", Play.Do("Panel_PopUp_EventLeague/Regulator/Next Press", "show"));
			Play.Do("Panel_PopUp_EventLeague/Regulator/Before Press");
			Assert.Contains("\"Win the league for a free capsule.\"", Play.Do("Panel_PopUp_EventLeague/TabReward Press", "show"));
			// The standings list the server's NPC boxers; long names are cut to fit with "..".
			string table = Play.Do("Panel_PopUp_EventLeague/StartBtn/NormalStart Press", "wait 2", "show");
			Assert.Contains("\"Iron Mik..\"", table);
			Assert.Contains("\"Big Bear\"", table);
			Assert.Equal(0, GameManager.eventLeagueManager.leagueLevel);

			Play.Do(Ranking + "/Abandon Press", "UIMessageBox/Yes Press", "wait 2");
			// Abandoning starts a cooldown for level 0, stored as a term in the save data.
			Assert.False(string.IsNullOrEmpty(SaveData.GetEventLeagueTerm(0)));
			SaveData.SetTallenor(2);
			// Two stars are below the price of 5, so the paid start is refused.
			Assert.Contains("\"5\" \"Next entry\"", ToEvent("show"));
			Assert.Contains("\"Not enough Stars.\"", Play.Do("Panel_PopUp_EventLeague/StartBtn/PaymentStart Press", "show"));
			SaveData.SetTallenor(20);
			Play.Do("UIMessageBox/No Press");
			Assert.Contains("\"Enter now for 5 Stars?\"", ToEvent("Panel_PopUp_EventLeague/StartBtn/PaymentStart Press", "show"));
			Assert.Contains(Ranking, Play.Do("UIMessageBox/OK Press", "wait 2", "show"));
			// 20 stars minus the price of 5 leave 15, and the paid entry clears the cooldown term.
			Assert.Equal(15, SaveData.GetTallenor());
			Assert.Equal(string.Empty, SaveData.GetEventLeagueTerm(0));
		});
	}

	[Fact]
	public void EventAwardSendsThePointsAndTheChampionGetsAFreeCapsule()
	{
		Run(server =>
		{
			ToEvent("Panel_PopUp_EventLeague/StartBtn/NormalStart Press", "wait 2");
			EventLeagueManager league = GameManager.eventLeagueManager;
			// The first bout is played on screen; the remaining ones are skipped through
			// OnGameOver.
			Win();
			for (int i = 0; i < 9 && !league.isAwarding; i++) league.OnGameOver(true, false);
			string award = Play.Do(Ranking + "/NextMatch Press", "wait 5", "show");
			Assert.Contains("buttons: Champion", award);
			Assert.Contains("/ The Pro event league is open again!", award); // the champion's next level
			// The award posts the league's points to the server; the request line starts with the
			// league ID and must not end in zero points.
			Assert.Contains(server.Requests, r => r.StartsWith("POST /event/UpdateRankingPts league=" + league.CurrentLeague.LeagueID) && !r.EndsWith(" pts=0"));
			Assert.Equal("GOLD_CAPSULE", SaveData.GetChampionReward());
			// The Champion button leads to the capsule prize; buying it sends a buyitem request,
			// and the pending reward is then cleared.
			string prize = Play.Do("Panel_Result/Champion Press", "wait 1", "Panel_AD/Next Press", "wait 3", "tap 480 320", "wait 4", "show");
			Assert.Contains("\"Prize 1/1\"", prize);
			Assert.Contains(server.Requests, r => r.Contains("/buyitem") && r.Contains("GACHA_ID=GOLD_CAPSULE"));
			Assert.Null(SaveData.GetChampionReward());
		});
	}

	// The event league's final is against the other of the top two; an abandoned league's cooldown outlasts a
	// restart.
	[Fact]
	public void EventFinalMeetsTheOtherOfTheTopTwoAndAnAbandonedLeaguesCooldownOutlastsARestart()
	{
		Run(_ =>
		{
			// Next first, so this league is played at the Pro level.
			ToEvent("Panel_PopUp_EventLeague/Regulator/Next Press", "Panel_PopUp_EventLeague/StartBtn/NormalStart Press", "wait 2");
			EventLeagueManager league = GameManager.eventLeagueManager;
			for (int i = 0; i < 9 && !league.isChampionship; i++) league.OnGameOver(true, false); // the rounds, won
			string final = Play.Do(Ranking + "/NextMatch Press", "show");
			// The player holds ranking 0 or 1, so 1 - rankingIndex names the other of the top two;
			// a player at 0 meets entry 1.
			Assert.Contains("\"" + league.GetEntryByRanking(1 - league.player.rankingIndex).name + "\"", final);
			Play.Do("Panel_Main_Play_Career_NextMatch/Back Press", "wait 1", Ranking + "/Abandon Press", "UIMessageBox/Yes Press", "wait 2");
			// Rebooting with the same prefs file starts the game over from the saved state, and
			// the cooldown is still counting down.
			Play.Boot(Play.Prefs);
			Play.Do("A_Title/TouchToStart Press", "wait 2");
			Play.Answer();
			Assert.Contains("\"Next entry in 00:", ToEvent("show"));
		});
	}

	// The boxer fought takes the bout's result; a bout left adds nothing to the league's earnings.
	[Fact]
	public void EventBoutsCreditTheBoxerFoughtAndALeftBoutEarnsNothing()
	{
		Run(_ =>
		{
			ToEvent("Panel_PopUp_EventLeague/StartBtn/NormalStart Press", "wait 2");
			EventLeagueManager league = GameManager.eventLeagueManager;
			string rival = league.enemy.name;
			Assert.Contains("\"" + rival + "\"", Play.Do(Ranking + "/NextMatch Press", "show"));
			// NextMatch was pressed just above, so Win opens the bout with "wait 0".
			Win("wait 0");
			Assert.Equal(1, league.GetEntryByName(rival).lose);
			int earned = league.earnedMoney;
			rival = league.enemy.name;
			Play.Do(Ranking + "/NextMatch Press", "Panel_Main_Play_Career_NextMatch/Start Press", "wait 1", "Panel_AD/Next Press", "wait 1", "back",
				"UIMessageBox/Yes Press", "wait 2");
			// The rival of the bout left is credited with a TKO.
			Assert.Equal(1, league.GetEntryByName(rival).tko);
			Assert.True(earned > 0 && league.earnedMoney == earned, earned + " " + league.earnedMoney);
		});
	}

	[Fact]
	public void EventLeagueWithoutServerSaysNoLeagueAndLastLeaguesRewardIsPaid()
	{
		// A fresh prefs file of tab-separated "s key value" lines naming a player, a country, a
		// device and an event league ID.
		string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".txt");
		string save = "s\tID\ttester\ns\tCountry\tkr\ns\tRalratia/DeviceUUID\tleague-test\ns\tEventLeague/LeagueID\tEL20000103\n";
		File.WriteAllText(prefs, save);
		Play.Boot(prefs);
		Play.Do("A_Title/TouchToStart Press", "wait 2");
		Play.Answer();
		// With no server there is no league data, so the screen says none is running.
		Assert.Contains("\"There is no event league running now. Come back later!\"", Play.Do("Panel_Main_Village/Play Press", "Panel_Main_Play/EventLeague Press", "show"));

		// The file is written again because the first boot may have changed it; the direct POST
		// then stores 3200 points for this device and league on the server before the game boots.
		File.WriteAllText(prefs, save); // last week's league, in which the server kept 3200 points for this player
		Play.WithServer(server =>
		{
			new System.Net.Http.HttpClient().PostAsync("http://127.0.0.1:" + server.HttpPort + "/event/UpdateRankingPts?locale=en_US",
				new System.Net.Http.StringContent("{\"USER_UID\":\"league-test\",\"LEAGUE_ID\":\"EL20000103\",\"USER_RANKING_PTS\":3200}")).Wait();
			Play.Boot(prefs);
			Play.Do("A_Title/TouchToStart Press", "wait 2");
			Play.Answer();
			SaveData.SetTallenor(10);
			Assert.Contains("\"Your reward from the last league: 5STAR\"", ToEvent("show"));
			Assert.Contains("\"You can enter now.\"", Play.Do("Panel_Popup_DailyEvent_Reward/OK Press", "wait 1", "Panel_Main_Play/EventLeague Press", "show"));
			// The 5STAR reward adds five stars to the 10 set above.
			Assert.Equal(15, SaveData.GetTallenor());
		});
	}

	[Fact]
	public void StandingsSortByPointsThenPlayerThenNameAndScheduleMeetsEveryoneOnce()
	{
		LeagueEntry[] e = { new LeagueEntry("zed"), new LeagueEntry("amy"), new LeagueEntry("me") { isPlayer = true }, new LeagueEntry("bob") };
		e[0].OnGameOver(true, true);  // KO: 2 points
		e[1].OnGameOver(true, false); // TKO: 1 point
		e[2].OnGameOver(true, false);
		e[3].OnGameOver(false, false);
		Assert.Equal(new[] { 2, 1, 1, 0 }, e.Select(x => x.points));
		// Points first, then the player ahead of an entry with equal points, then by name: "me"
		// and "amy" both have 1 point.
		Assert.Equal(new[] { "zed", "me", "amy", "bob" }, e.OrderBy(x => x, new RankingComparer()).Select(x => x.name));
		e[3].rankingIndex = 3;
		// Moving from index 3 to index 1 is a climb, marked UP.
		e[3].UpdateRanking(1);
		Assert.Equal(RankingStatus.UP, e[3].rankingStatus);

		LeagueScheduler s = new LeagueScheduler();
		// Six entries give ten periods; the first five pair every two entries once, 15 pairs, each
		// keyed smaller*10+larger, so 2 against 5 becomes 25.
		s.NewLeague(6, 2);
		Assert.Equal(10, s.periods.Count);
		var pairs = s.periods.Cast<LeaguePeriod>().Take(5).SelectMany(p => p.matches.Select(m => Math.Min(m.home, m.away) * 10 + Math.Max(m.home, m.away))).ToList();
		Assert.Equal(15, pairs.Distinct().Count());
		// Entry 0 is the home side of the first match in every period.
		Assert.All(s.periods.Cast<LeaguePeriod>(), p => Assert.Equal(0, p.matches[0].home));
	}

	[Fact]
	public void PrizeSplitsByPlaceLeavesVoidItAndConditionCostIsCapped()
	{
		// Boot without a server; only the league manager's formulas are used.
		Play.Boot();
		LeagueManager league = GameManager.leagueManager;
		league.NewLeague("SilverLeague", 0);
		league.player.rankingIndex = 1;
		Assert.Equal(3750, league.CalcPrizeMoney()); // 5000 * (4 - 1) / 4
		SaveData.SetMatchLeaveCount(2);
		// Two leaves are still under the limit, so the prize is unchanged.
		Assert.Equal(3750, league.CalcPrizeMoney());
		SaveData.SetMatchLeaveCount(3); // max_leave_count in setting.xml
		Assert.True(league.abusing);
		Assert.Equal(0, league.CalcPrizeMoney());

		Assert.Equal(0, GameEventHandler.CalcLeagueConsumeCondition(0f));
		Assert.Equal(15, GameEventHandler.CalcLeagueConsumeCondition(0.25f));
		// The cost grows with the share given but stops at 30: 0.25 costs 15 and 0.9 only 30.
		Assert.Equal(30, GameEventHandler.CalcLeagueConsumeCondition(0.9f));
	}

	[Fact]
	public void CooldownPriceIsTheRemainingShareOfTheTermRoundedUp()
	{
		Run(_ =>
		{
			SaveData.SetEventLeagueTerm(0, EventLeagueHelper.Instance.UTC_NOW.AddSeconds(900)); // half of Rookie's 1800 s, price 5
			SaveData.SetEventLeagueTerm(2, EventLeagueHelper.Instance.UTC_NOW.AddSeconds(7200 * 0.3)); // 0.3 of Champion's, price 20
			// Half of a price of 5 is 2.5, rounded up to 3 stars.
			Assert.Contains("\"Rookie\" \"Next\" \"Rookie\" \"3\"", ToEvent("show"));
			// 0.3 of a price of 20 is exactly 6 stars.
			Assert.Contains("\"Champion\" \"Next\" \"Champion\" \"6\"", Play.Do("Panel_PopUp_EventLeague/Regulator/Before Press", "show"));
		});
	}
}
