/*
 * Boots the start scene through Play and checks the splash, title, registration, menu navigation,
 * back handling, pause, quit and the string table, mostly by reading what show prints. Dispose
 * puts the language back to English, because the strings test switches it and that static is
 * shared by every later test. The quit test runs the game as a separate process and feeds it
 * commands on standard input, because quitting ends the process that runs it.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

// The start (splash, main scene), title, registration, main menu, back/pause/resume/quit, strings, played
// through the start's scene.
public class StartTests : IDisposable
{
	public void Dispose()
	{
		Engine.Language = SystemLanguage.English;
	}

	[Fact]
	public void SplashPlaysTheLogoThenEveryPartOfTheMainSceneStartsWithoutException()
	{
		string log = Play.Boot();
		// The logo's sound plays during the splash, before the main scene loads.
		Assert.Contains("[Sound] CI_Logo", log);
		Assert.Contains("[Sound] Ready_Menu", log); // the title's music
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.True(GameManager.instance.started);
		Assert.DoesNotContain("[Exception]", log);
	}

	[Fact]
	public void RegistrationRefusesShortAndNonAsciiNamesAndStoresTheNameInLowerCaseWithTheCountry()
	{
		Play.Boot();
		Play.Do("A_Title/TouchToStart Press", "UIMessageBox/OK Press");
		// abc has 3 characters, one below the minimum of 4.
		Assert.Contains("Your ID must have 4 to 16 characters.", Play.Do("type PanelPlayerName/nameInput abc", "PanelPlayerName/Next Press", "show"));
		// Bóxer1 has an allowed length but contains a non-ASCII letter, so it is refused.
		Assert.Contains("Use only letters and digits for your ID.",
			Play.Do("UIMessageBox/OK Press", "type PanelPlayerName/nameInput Bóxer1", "PanelPlayerName/Next Press", "show"));
		Assert.False(SaveData.IsPlayerRegistered());
		Play.Do("UIMessageBox/OK Press", "type PanelPlayerName/nameInput Rocky77", "PanelPlayerName/Next Press",
			"PanelPlayerCountry/listCountry/South_Korea Press", "PanelPlayerCountry/Next Press", "UIMessageBox/OK Press", "wait 1");
		// Mixed case is accepted, and the name is stored lower-cased.
		Assert.Equal("rocky77", SaveData.GetPlayerName());
		Assert.Equal("kr", SaveData.GetPlayerCountry());
		Assert.True(Commands.IsShown("Panel_Main_Village"));
	}

	[Fact]
	public void SecondRunGoesFromTheTitleStraightToTheMenu()
	{
		Play.Menu();
		// Booting again on the saved prefs makes the title skip the name panel.
		Play.Boot(Play.Prefs);
		Play.Do("A_Title/TouchToStart Press", "wait 1");
		Assert.False(Commands.IsShown("PanelPlayerName"));
		Play.Answer();
		Assert.True(Commands.IsShown("Panel_Main_Village"));
	}

	[Fact]
	public void MenuButtonsReachTheirPanelsAndModes()
	{
		Play.Menu();
		foreach (var (button, panel) in new[] { ("Play", "Panel_Main_Play"), ("Arcade", "Panel_Main_Play_Exhibition"),
			("BoxerReg", "Panel_Main_Play_Boxer_Registration"), ("Item", "Panel_Popup_ShopSelect"), ("Skill", "Panel_Main_Shop_Skill"),
			("Training", "Panel_Main_Play_Career_Training"), ("Stats", "Panel_Main_Stats"), ("Mission", "Panel_Main_Achievement"),
			("Option", "Panel_Main_Option"), ("BuyCoins", "PopupGetCoin"), ("FullVersion", "Popup_BuyFull") })
		{
			Play.Do("Panel_Main_Village/" + button + " Press");
			if (Commands.IsShown("UIMessageBox")) Play.Do("UIMessageBox/OK Press"); // a first visit's help: its OK goes on
			Play.Do("wait 1");
			Assert.True(Commands.IsShown(panel), button);
			// Presses back until the village is shown with no popup background, at most four
			// times, so deeper panels also find their way back.
			for (int i = 0; i < 4 && (Commands.IsShown("PopupBg") || !Commands.IsShown("Panel_Main_Village")); i++) Play.Do("back", "wait 1");
		}
		// Visiting every panel and going back leaves the game mode at MENU.
		Assert.Equal(GameModeID.MENU, GameManager.instance.curGameMode.modeID);
		Play.Do("Panel_Main_Village/Play Press", "Panel_Main_Play/League Press");
		Assert.True(Commands.IsShown("Panel_Popup_LeagueSelect"));
	}

	// The shop choice and the purchase popups are plain panels, which Back closes.
	[Fact]
	public void BackClosesTheShopChoiceAndThePurchasePopups()
	{
		Play.Menu();
		// With zero stars, buying the XP booster asks for stars, and Yes opens the cash popup.
		SaveData.SetTallenor(0);
		foreach (var (popup, open) in new[] { ("Panel_Popup_ShopSelect", "Item Press|UIMessageBox/OK Press"), ("PopupGetCoin", "BuyCoins Press"),
			("PopupBoostCoin", "CoinBoost Press"), ("PopupBoostXp", "XpBoost Press"), ("PopupGetCash", "XpBoost Press|PopupBoostXp/Buy Press|UIMessageBox/Yes Press") })
		{
			// The village prefix is joined before the split, so only the first command of each
			// path gets it.
			Play.Do(("Panel_Main_Village/" + open).Split('|'));
			Assert.True(Commands.IsShown(popup), popup);
			Play.Do("back");
			Assert.False(Commands.IsShown(popup), popup);
		}
	}

	[Fact]
	public void BackReturnsToTheMenuThenAsksToQuitAndPauseMutesUntilResume()
	{
		Play.Menu();
		Play.Do("Panel_Main_Village/Stats Press", "wait 1", "back", "wait 1");
		Assert.True(Commands.IsShown("Panel_Main_Village"));
		// Back on the village asks to quit. No closes the box and the game keeps running.
		Assert.Contains("Quit the game?", Play.Do("back", "show"));
		Play.Do("UIMessageBox/No Press");
		Assert.False(Commands.IsShown("UIMessageBox"));
		// Pausing mutes through the listener volume, and resuming sets it back to 1.
		Play.Do("pause");
		Assert.Equal(0f, AudioListener.volume);
		Play.Do("resume");
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void QuitFromTheExitPopupEndsTheProcess()
	{
		Play.Menu();
		// Runs the game's assembly under dotnet with the saved prefs and the data path as the
		// working directory, so the new process starts on this save.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(GameStart).Assembly.Location + "\" \"" + Play.Prefs + "\"")
			{ RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = Engine.DataPath };
		using (Process game = Process.Start(start))
		{
			// Closing the input after the last command marks the end of the script.
			game.StandardInput.Write("A_Title/TouchToStart Press\nwait 2\nback\nshow\nUIMessageBox/Yes Press\nshow\n");
			game.StandardInput.Close();
			string output = game.StandardOutput.ReadToEnd();
			// The process must exit within 60 seconds.
			Assert.True(game.WaitForExit(60000));
			Assert.Contains("Quit the game?", output);
			// Output that ends at the Yes press shows the game exited before the final show could
			// run.
			Assert.EndsWith("> UIMessageBox/Yes Press", output.TrimEnd());
		}
	}

	[Fact]
	public void StringsComeFromTheTableInTheMachinesLanguage()
	{
		Play.Boot();
		Assert.Contains("\"Touch to start\"", Play.Do("show"));
		Engine.Language = SystemLanguage.Korean;
		Play.Boot();
		// With Korean set, the table selects ko_KR.
		Assert.Equal(StringTable.LangId.ko_KR, StringTable.instance.curLangId);
		Assert.Contains("\"Touch to start\"", Play.Do("show")); // the table's texts are every language's
		// Past the title, the registration prompt is also taken from the table.
		Assert.Contains("\"Welcome! Enter your player ID and your country to start.\"", Play.Do("A_Title/TouchToStart Press", "show"));
	}
}
