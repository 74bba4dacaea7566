using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

// Issue 6: the start (splash, main scene), title, registration, main menu, back/pause/resume/quit, strings, sounds,
// options, played through the start's scene.
public class StartTests : IDisposable
{
	public void Dispose()
	{
		Engine.Language = SystemLanguage.English;
	}

	static string Capture(System.Action run)
	{
		TextWriter previous = Console.Out;
		StringWriter text = new StringWriter();
		Console.SetOut(text);
		try { run(); }
		finally { Console.SetOut(previous); }
		return text.ToString();
	}

	// Confirms the menu's popups (notices, gifts, sales, daily event) and closes the panels they open, until none is left.
	static void ClosePopups()
	{
		for (int i = 0; i < 8 && Commands.IsShown("PopupBg"); i++) Play.Do(Commands.IsShown("UIMessageBox") ? "UIMessageBox/OK Press" : "back", "wait 1");
	}

	// A new player registered on a fresh save, on the main menu with its popups closed; returns the save.
	static string Menu()
	{
		string prefs = Play.Boot();
		Play.Register();
		ClosePopups();
		Assert.True(Commands.IsShown("Panel_Main_Village"));
		return prefs;
	}

	[Fact]
	public void SplashPlaysTheLogoThenEveryPartOfTheMainSceneStartsWithoutException()
	{
		string log = Capture(() => Play.Boot());
		Assert.Contains("[Sound] CI_Logo", log);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.True(GameManager.instance.started);
		Assert.DoesNotContain("[Exception]", log);
	}

	[Fact]
	public void RegistrationRefusesShortAndNonAsciiNamesAndStoresTheNameInLowerCaseWithTheCountry()
	{
		Play.Boot();
		Play.Do("A_Title/TouchToStart Press", "UIMessageBox/OK Press");
		Assert.Contains("Your ID must have 4 to 16 characters.", Play.Do("type PanelPlayerName/nameInput abc", "PanelPlayerName/Next Press", "show"));
		Assert.Contains("Use only letters and digits for your ID.",
			Play.Do("UIMessageBox/OK Press", "type PanelPlayerName/nameInput Bóxer1", "PanelPlayerName/Next Press", "show"));
		Assert.False(SaveData.IsPlayerRegistered());
		Play.Do("UIMessageBox/OK Press", "type PanelPlayerName/nameInput Rocky77", "PanelPlayerName/Next Press",
			"PanelPlayerCountry/listCountry/South_Korea Press", "PanelPlayerCountry/Next Press", "UIMessageBox/OK Press", "wait 1");
		Assert.Equal("rocky77", SaveData.GetPlayerName());
		Assert.Equal("kr", SaveData.GetPlayerCountry());
		Assert.True(Commands.IsShown("Panel_Main_Village"));
	}

	[Fact]
	public void SecondRunGoesFromTheTitleStraightToTheMenuWithTheSavedOptions()
	{
		string prefs = Menu();
		Play.Do("Panel_Main_Village/Option Press", "wait 1", "Panel_Main_Option/Sound Press");
		Play.Boot(prefs);
		Play.Do("A_Title/TouchToStart Press", "wait 1");
		Assert.False(Commands.IsShown("PanelPlayerName"));
		ClosePopups();
		string options = Play.Do("Panel_Main_Village/Option Press", "wait 1", "show");
		Assert.Contains("Sound=Off", options);
		Assert.Contains("\"Version 1.0.0\" \"Build 1\" \"CS code " + RalratiaHelper.getCSCode().ToLower() + "\"", options);
	}

	[Fact]
	public void MenuButtonsReachTheirPanelsAndModes()
	{
		Menu();
		foreach (var (button, panel) in new[] { ("Play", "Panel_Main_Play"), ("Arcade", "Panel_Main_Play_Exhibition"),
			("BoxerReg", "Panel_Main_Play_Boxer_Registration"), ("Item", "Panel_Popup_ShopSelect"), ("Skill", "Panel_Main_Shop_Skill"),
			("Training", "Panel_Main_Play_Career_Training"), ("Stats", "Panel_Main_Stats"), ("Mission", "Panel_Main_Achievement"),
			("Option", "Panel_Main_Option"), ("BuyCoins", "PopupGetCoin"), ("FullVersion", "Popup_BuyFull") })
		{
			Play.Do("Panel_Main_Village/" + button + " Press");
			if (Commands.IsShown("UIMessageBox")) Play.Do("UIMessageBox/OK Press"); // a first visit's help: its OK goes on
			Play.Do("wait 1");
			Assert.True(Commands.IsShown(panel), button);
			Play.Do("GUIEventHandler GotoMainMenu", "wait 1");
			ClosePopups();
		}
		Assert.Equal(GameModeID.MENU, GameManager.instance.curGameMode.modeID);
		Play.Do("Panel_Main_Village/Play Press", "Panel_Main_Play/League Press");
		Assert.True(Commands.IsShown("Panel_Popup_LeagueSelect"));
		Play.Do("GUIEventHandler GotoMainMenu", "wait 1");
		Assert.Contains("privacy policy shown", Play.Do("Panel_Main_Village/PrivacyPolicy Press"));
		Assert.Contains("offer wall opened", Play.Do("Panel_Main_Village/CPI Press"));
	}

	// Issue 16: the shop choice and the purchase popups are plain panels, which Back closes.
	[Fact]
	public void BackClosesTheShopChoiceAndThePurchasePopups()
	{
		Menu();
		SaveData.SetTallenor(0);
		foreach (var (popup, open) in new[] { ("Panel_Popup_ShopSelect", "Item Press|UIMessageBox/OK Press"), ("PopupGetCoin", "BuyCoins Press"),
			("PopupBoostCoin", "CoinBoost Press"), ("PopupBoostXp", "XpBoost Press"), ("PopupGetCash", "XpBoost Press|PopupBoostXp/Buy Press|UIMessageBox/Yes Press") })
		{
			Play.Do(("Panel_Main_Village/" + open).Split('|'));
			Assert.True(Commands.IsShown(popup), popup);
			Play.Do("back");
			Assert.False(Commands.IsShown(popup), popup);
		}
	}

	[Fact]
	public void BackReturnsToTheMenuThenAsksToQuitAndPauseMutesUntilResume()
	{
		Menu();
		Play.Do("Panel_Main_Village/Stats Press", "wait 1", "back", "wait 1");
		Assert.True(Commands.IsShown("Panel_Main_Village"));
		Assert.Contains("Quit the game?", Play.Do("back", "show"));
		Play.Do("UIMessageBox/No Press");
		Assert.False(Commands.IsShown("UIMessageBox"));
		Play.Do("pause");
		Assert.Equal(0f, AudioListener.volume);
		Play.Do("resume");
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void QuitFromTheExitPopupEndsTheProcess()
	{
		string prefs = Menu();
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(GameStart).Assembly.Location + "\" \"" + prefs + "\"")
			{ RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = Engine.DataPath };
		using (Process game = Process.Start(start))
		{
			game.StandardInput.Write("A_Title/TouchToStart Press\nwait 2\nGUIEventHandler PopupExit\nshow\nUIMessageBox/Yes Press\nshow\n");
			game.StandardInput.Close();
			string output = game.StandardOutput.ReadToEnd();
			Assert.True(game.WaitForExit(60000));
			Assert.Contains("Quit the game?", output);
			Assert.EndsWith("> UIMessageBox/Yes Press", output.TrimEnd());
		}
	}

	[Fact]
	public void StringsComeFromTheTableInTheMachinesLanguageAndSoundsPlayByName()
	{
		Play.Boot();
		Assert.Contains("\"Touch to start\"", Play.Do("show"));
		Assert.Contains("[Sound] LevelUp", Play.Do("SoundManager PlaySound levelup"));
		Engine.Language = SystemLanguage.Korean;
		Play.Boot();
		Assert.Equal(StringTable.LangId.ko_KR, StringTable.instance.curLangId);
		Assert.Contains("\"Touch to start\"", Play.Do("show")); // the table's texts are every language's
		Assert.Contains("\"Welcome! Enter your player ID and your country to start.\"", Play.Do("A_Title/TouchToStart Press", "show"));
	}
}
