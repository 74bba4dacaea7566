using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Gacha, custom boxer registration, costume shop mode, graveyard mode and rankings, through the start's
// scene with the server stand-in in-process.
public class ModeTests
{
	static void Run(Action<ServerStub> job)
	{
		Play.WithServer(server =>
		{
			Play.Menu("Tester1");
			job(server);
		});
	}

	static string OpenGachaShop()
	{
		// Opens the shop select, then the capsule list, then the first capsule's detail, and ends
		// with show.
		return Play.Do("Panel_Main_Village/Item Press", "UIMessageBox/OK Press", "Panel_Popup_ShopSelect/Gacha Press", "wait 1",
			"Select/List/GachaShopListItem(Clone) Press", "show");
	}

	[Fact]
	public void GachaBuysWithStarsPunchesAndGivesTheServersPrize()
	{
		Run(server =>
		{
			int coins = SaveData.GetCoin();
			// One capsule costs 5 stars and five cost 20.
			Assert.Contains("\"Gold Capsule\" \"x1\" \"5\" \"x5\" \"20\"", OpenGachaShop());
			// The tap after buying opens the capsule, and the waits let the prize come up.
			string prize = Play.Do("Shop/ItemDesc/BuyOnce Press", "wait 1", "tap 480 320", "wait 3", "show");
			// The pattern needs Ready_VS with no Ready_Menu anywhere after it in the output.
			Assert.Matches(@"\[Sound\] Ready_VS(?![\s\S]*\[Sound\] Ready_Menu)", prize); // the punch's music, not the menu's
			// The prize is read from the single buyitem request. For example, items=STAR:3 gives n
			// = 3 and a star prize.
			string item = server.Requests.Single(r => r.Contains("/buyitem")).Split("items=")[1]; // GOLD:n or STAR:n
			int n = int.Parse(item.Split(':')[1]);
			bool gold = item.StartsWith("GOLD:");
			Assert.Contains("\"Prize 1/1\" \"Congratulations!\" " + (gold ? "\"Prize: " + n + " gold\"" : "\"" + n + " stars\""), prize);
			// The player starts with 10 stars, as the refusal test shows. 10 - 5 = 5, plus n when
			// the prize is stars.
			Assert.Equal(5 + (gold ? 0 : n), SaveData.GetTallenor());
			Assert.Equal(coins + (gold ? n : 0), SaveData.GetCoin());
			Play.Do("Panel_Popup_GachaPrize/OK Press", "wait 1");
			// The finish request logs the same item string.
			Assert.Contains(server.Requests, r => r.Contains("/finish") && r.EndsWith("log=" + item));

			SaveData.SetTallenor(40);
			Play.Do("Shop/ItemDesc/BuyMultiple Press", "wait 1", "tap 480 320", "wait 3");
			// Each OK steps on to the next of the five prizes.
			for (int i = 1; i <= 5; i++) Assert.Contains("\"Prize " + i + "/5\"", Play.Do("show", "Panel_Popup_GachaPrize/OK Press"));
			string[] five = server.Requests.Single(r => r.Contains("USER_BUY_COUNT=5")).Split("items=")[1].Split(',');
			// 40 - 20 = 20, plus every STAR prize among the five.
			Assert.Equal(20 + five.Where(x => x.StartsWith("STAR:")).Sum(x => int.Parse(x.Substring(5))), SaveData.GetTallenor());
			Assert.Contains("\"Gold Capsule\"", Play.Do("wait 1", "show"));
			Assert.Contains("Panel_Main_Village", Play.Do("Panel_Main_Gacha/Back Press", "wait 1", "Panel_Main_Gacha/Back Press", "wait 2", "show"));
		});
	}

	[Fact]
	public void GachaRefusesWithoutStarsAndTakesNoneWhenTheServerIsDown()
	{
		Run(server =>
		{
			OpenGachaShop();
			Assert.Contains("\"Not enough Stars.\"", Play.Do("Shop/ItemDesc/BuyMultiple Press", "show"));
			Play.Do("UIMessageBox/No Press");
			// With the server stopped, the purchase must fail before any stars are charged.
			server.Stop();
			string text = Play.Do("Shop/ItemDesc/BuyOnce Press", "wait 1", "tap 480 320", "wait 2", "show");
			Assert.Contains("Could not reach the capsule server. No stars were taken.", text);
			// The starting 10 stars are untouched.
			Assert.Equal(10, SaveData.GetTallenor());
			Assert.DoesNotContain(server.Requests, r => r.Contains("/buyitem"));
		});
	}

	[Fact]
	public void GachaPrizesUpgradeOwnedItemsReplaceMaxedOnesAndGiveSetsAndBoosters()
	{
		Run(server =>
		{
			SaveData.SetTallenor(40);
			OpenGachaShop();
			// The second capsule needs level 3. No declines the level-up, and Next moves on to the
			// third capsule.
			Assert.Contains("\"You need level 3 for this item. Level up now?\"", Play.Do("Shop/Next Press", "Shop/ItemDesc/BuyOnce Press", "show"));
			Play.Do("UIMessageBox/No Press", "Shop/Next Press", "Shop/ItemDesc/BuyMultiple Press", "wait 1", "tap 480 320", "wait 3");
			// Three OK presses pass the first three prizes, and the fourth is 300 gold.
			Assert.Contains("\"Prize 4/4\" \"Congratulations!\" \"Prize: 300 gold\"", Play.Do("Panel_Popup_GachaPrize/OK Press", "Panel_Popup_GachaPrize/OK Press", "Panel_Popup_GachaPrize/OK Press", "show"));
			Assert.Contains("\"RedShirt is fully upgraded.\"", Play.Do("Panel_Popup_GachaPrize/OK Press", "wait 1", "show"));
			Assert.True(SaveData.IsItemPurchased(0));
			// The log holds three NORMAL:0 prizes: one purchase of item 0 and two upgrades, so the
			// upgrade level is 2.
			Assert.Equal(2, SaveData.GetItemUpgrade(0));
			Assert.Contains(server.Requests, r => r.Contains("/finish") && r.EndsWith("log=NORMAL:0,NORMAL:0,NORMAL:0,GOLD:300"));
			Play.Do("Panel_Popup_ItemUpgrade/OK Press", "wait 1", "Shop/Next Press", "Shop/ItemDesc/BuyOnce Press", "wait 1", "tap 480 320", "wait 3", "Panel_Popup_GachaPrize/OK Press");
			// This capsule gives a set: both items 1 and 2.
			Assert.True(SaveData.IsItemPurchased(1) && SaveData.IsItemPurchased(2));
			Play.Do("wait 1", "Shop/Next Press", "Shop/ItemDesc/BuyOnce Press", "wait 1", "tap 480 320", "wait 3", "Panel_Popup_GachaPrize/OK Press");
			Assert.Equal(3, SaveData.GetBoostCount(eBoosterType.COIN));
			// The three draws cost 12, 4 and 2 stars: 40 - 18 = 22.
			Assert.Equal(40 - 12 - 4 - 2, SaveData.GetTallenor());
		});
	}

	static string Register(string name)
	{
		// Takes the photo, name and skin steps and presses Register. Returns the text at the
		// confirmation prompt.
		return Play.Do("Panel_Main_Village/BoxerReg Press", "UIMessageBox/OK Press", "wait 1", "Panel_Main_Play_Boxer_Registration/Photo Press",
			"Panel_Main_Play_Boxer_Registration/Next Press", "wait 1", "type BoxerName " + name, "Panel_Main_Play_Boxer_Registration_Name/Next Press",
			"wait 1", "Skins/IconLightSkin(Clone) Press", "Panel_Main_Play_Boxer_Registration_Skin/Register Press", "show");
	}

	[Fact]
	public void CustomBoxerIsRegisteredWithItsFaceAndFoughtInTheQuickMatch()
	{
		string face = Path.Combine(Path.GetTempPath(), "modes-test-face.png");
		// Image bytes written to a temp file. Its path is put in PICKED_IMAGE for this test only,
		// and finally clears it again.
		File.WriteAllBytes(face, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC"));
		Environment.SetEnvironmentVariable("PICKED_IMAGE", face);
		try
		{
			Run(server =>
			{
				Assert.Contains("\"Register this boxer?\"", Register("IronJoe"));
				Assert.Contains("\"Boxer registered. Fight it now?\"", Play.Do("UIMessageBox/OK Press", "wait 1", "show"));
				Assert.True(File.Exists(PlayerPrefs.GetString("BoxerAssociation/CustomBoxers/IronJoe/Face")));
				Assert.Equal(7, PlayerPrefs.GetInt("BoxerAssociation/CustomBoxers/IronJoe/Skin")); // LightSkin, the skin chosen
				Assert.Contains("\"IronJoe\"", Play.Do("UIMessageBox/Yes Press", "wait 1", "show"));
				Assert.Equal(GameModeID.QUICK_MATCH, GameManager.instance.curGameMode.modeID);

				Play.Do("Panel_Main_Play_Exhibition/Back Press", "wait 2");
				// The second custom boxer costs 8 stars: 10 - 8 = 2 left.
				Assert.Contains("\"Register this boxer for 8 stars?\"", Register("SteelSam"));
				Assert.Contains("\"SteelSam\"", Play.Do("UIMessageBox/OK Press", "wait 1", "UIMessageBox/Yes Press", "wait 1", "show"));
				Assert.Equal(2, SaveData.GetTallenor());
				Assert.Contains("\"Boxer deleted.\"", Play.Do("Panel_Main_Play_Exhibition/Delete Press", "UIMessageBox/Yes Press", "wait 1", "show"));
				Assert.False(GameManager.theAssociation.IsExist("SteelSam"));
				Play.Do("UIMessageBox/OK Press", "Panel_Main_Play_Exhibition/Back Press", "wait 2");
				// Once SteelSam is deleted only IronJoe remains. 2 stars are too few for another
				// boxer.
				Assert.Contains("\"Not enough Stars.\"", Register("TinTom"));
				Assert.Equal(1, GameManager.theAssociation.customBoxerCount);
			});
		}
		finally { Environment.SetEnvironmentVariable("PICKED_IMAGE", null); }
	}

	[Fact]
	public void RegistrationNameChecksRefuseBadNames()
	{
		Run(server =>
		{
			Play.Do("Panel_Main_Village/BoxerReg Press", "UIMessageBox/OK Press", "wait 1", "Panel_Main_Play_Boxer_Registration/Next Press", "wait 1");
			// Each bad name gets its own refusal: too short, too long, a character that is not a
			// letter or digit, and a taken name. OK closes each message before the next try.
			foreach (var (bad, refusal) in new[] { ("x", "Your ID must have 4 to 16 characters."),
				("ThisNameIsFarTooLongForIt", "Your ID may have at most 16 characters."), ("Bad!Name", "Use only letters and digits for your ID."),
				("Rocky", "That name is already taken.") })
				Assert.Contains("[GUICamera/UIMessageBox] \"" + refusal + "\"", Play.Do("type BoxerName " + bad, "Panel_Main_Play_Boxer_Registration_Name/Next Press", "show", "UIMessageBox/OK Press"));
			Assert.Equal(0, GameManager.theAssociation.customBoxerCount);
		});
	}

	[Fact]
	public void CostumeShopModeOpensTheStoreAndGoesBack()
	{
		Run(server =>
		{
			Assert.Contains("Panel_Main_Item", Play.Do("Panel_Main_Village/Item Press", "UIMessageBox/OK Press", "Panel_Popup_ShopSelect/Costume Press", "wait 1", "show"));
			Assert.IsType<ShopMode>(GameManager.instance.curGameMode);
			Assert.Contains("Panel_Main_Item_Sub]", Play.Do("Panel_Main_Item/ShopShirt Press", "wait 1", "show"));
			Assert.Contains("Panel_Main_Item]", Play.Do("Panel_Main_Item_Sub/Back Press", "wait 1", "show")); // UIShopItemPanel.Back -> ShopMode.OnBack
			Play.Do("Panel_Main_Item/Back Press", "wait 2");
			Assert.Equal(GameModeID.MENU, GameManager.instance.curGameMode.modeID);
		});
	}

	// The graveyard button is on where Game Center is: on iOS, whose registration asks for it (Play.Register says yes).
	static void OnIos(System.Action job)
	{
		Engine.Platform = RuntimePlatform.IPhonePlayer;
		try { job(); }
		finally { Engine.Platform = RuntimePlatform.Android; }
	}

	[Fact]
	public void GraveyardRegeneratesZombiesScoresAndKeepsTheBest() => OnIos(() =>
	{
		Run(server =>
		{
			string panel = Play.Do("Panel_Main_Village/Graveyard Press", "UIMessageBox/OK Press", "wait 2", "show");
			// A new player's best score of 0 is sent to the graves board on entry.
			Assert.Contains("\"tester1\" \"0\"", panel);
			Assert.Contains(server.Requests, r => r.Contains("board=graves") && r.Contains("score=0"));
			int coins = SaveData.GetCoin();
			Play.Do("Panel_Main_Play_Zombie/Start Press", "wait 1", "Panel_AD/Next Press", "wait 3");
			Athlete first = GameManager.instance.enemy;
			// Taps until another enemy takes the first one's place, up to 20 tries.
			for (int i = 0; i < 20 && GameManager.instance.enemy == first; i++) Play.Do("tap 300 320 10");
			Assert.NotEqual(first, GameManager.instance.enemy);
			for (int i = 0; i < 30 && !Play.Do("show").Contains("[GravesResult(Clone)]"); i++) Play.Do("wait 10"); // the zombies fight back until the player falls
			// Score 100 for one zombie down.
			Assert.Contains("[GravesResult(Clone)] \"100\" \"1\"", Play.Do("wait 5", "show"));
			Assert.Equal(100, SaveData.GetGravesBestScore());
			Assert.Equal(1, SaveData.GetGravesBestDownCount());
			Assert.Equal(coins + UIGravesResult.gold, SaveData.GetCoin()); // the random reward's gold
			Play.Do("GravesResult(Clone)/Next Press", "wait 1", "Panel_AD/Next Press", "wait 2");
			// Leaving the result posts the new best of 100.
			Assert.Contains(server.Requests, r => r.Contains("board=graves") && r.Contains("score=100"));
		});
	});

	// After a graveyard run left with one zombie down, the arcade's enemy fights again.
	[Fact]
	public void AfterAGraveyardRunWithOneDownTheArcadeEnemyAttacks() => OnIos(() =>
	{
		Run(server =>
		{
			Play.Do("Panel_Main_Village/Graveyard Press", "UIMessageBox/OK Press", "wait 2", "Panel_Main_Play_Zombie/Start Press", "wait 1",
				"wait 1", "Panel_AD/Next Press", "wait 3");
			Athlete first = GameManager.instance.enemy;
			for (int i = 0; i < 20 && GameManager.instance.enemy == first; i++) Play.Do("tap 300 320 10");
			// Once the first zombie is down, back leaves the run, and the arcade bout starts
			// afterwards.
			Play.Do("wait 2", "back", "UIMessageBox/Yes Press", "wait 2", "Panel_Main_Village/Arcade Press", "UIMessageBox/OK Press",
				"Panel_Main_Play_Exhibition/Start Press", "wait 1", "Panel_AD/Next Press", "wait 4", "PopupTutorial/Next Press", "wait 20");
			// The arcade enemy has taken some of the player's HP.
			Assert.True(GameManager.instance.player.curHP < GameManager.instance.player.maxHP);
		});
	});

	[Fact]
	public void GravesRankingListsThePlayersByBestScore() => OnIos(() =>
	{
		Run(server =>
		{
			// A rival's score of 500 is put on the server's graves board first.
			new System.Net.Http.HttpClient().GetStringAsync("http://127.0.0.1:" + server.HttpPort + "/RequestRankingScores?board=graves&uid=rival&name=Rival&score=500").Wait();
			SaveData.SetGravesBestScore(300);
			string panel = Play.Do("Panel_Main_Village/Graveyard Press", "UIMessageBox/OK Press", "wait 2", "show");
			// Rival ranks 1st with 500, above the player's 300.
			Assert.Contains("\"1\" \"Rival\" \"500\" \"2\" \"tester1\" \"300\"", panel);
			Assert.Contains("buttons: All, Friends, Ranking/RankRow(Clone), Ranking/MyRankRow(Clone)", panel);
		});
	});

	[Fact]
	public void WithoutGameCenterTheGraveyardButtonIsOff() => OnIos(() =>
	{
		Play.Boot();
		string asked = Play.Do("A_Title/TouchToStart Press", "UIMessageBox/OK Press", "type PanelPlayerName/nameInput Tester1", "PanelPlayerName/Next Press",
			"PanelPlayerCountry/Next Press", "show");
		// On iOS, registration asks about Game Center, and answering No leaves it off.
		Assert.Contains("\"Use Game Center for rankings?\"  buttons: Yes, No", asked);
		Play.Do("UIMessageBox/No Press", "UIMessageBox/OK Press", "wait 1");
		Assert.False(SaveData.IsGameCenterOn());
		Assert.Contains("error: Graveyard is disabled", Play.Do("Panel_Main_Village/Graveyard Press"));
	});
}
