/*
 * Plays the shop, training, skill, level, booster, achievement and option screens through Play's
 * command scripts, and checks the save through SaveData and PlayerPrefs. The last two tests call
 * the effect and price rules directly. Menu reaches the main menu, overwrites gold and stars, and
 * returns Play.Prefs. Several tests hand that value to Play.Boot to restart the game on the same
 * save and check what survives the restart. ToShirts is the shared path from the village to the
 * shirt list.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Item shop, item upgrade, training, skills and mega punch, level and stats, hospital, boosters,
// achievements and options, from the main menu of the start's scene; then the rules they rest on.
public class ShopTests
{
	// A registered player on the main menu, with gold and stars set through the game's own SaveData; returns the save.
	static string Menu(int gold = 1000, int stars = 10)
	{
		// Gold and stars are set after the menu is reached, so they replace whatever registration
		// left. Prefs is read last.
		Play.Menu();
		SaveData.SetCoin(gold);
		SaveData.SetTallenor(stars);
		return Play.Prefs;
	}

	static string Show() { return Play.Do("show"); }

	/// <summary>
	/// Item first shows a help box that must be confirmed. The waits let the costume panel and the
	/// shirt list open.
	/// </summary>
	static readonly string[] ToShirts = { "Panel_Main_Village/Item Press", "UIMessageBox/OK Press", "Panel_Popup_ShopSelect/Costume Press",
		"wait 1", "Panel_Main_Item/ShopShirt Press", "wait 1" };

	[Fact]
	public void ItemShopSellsAWornPartAndRefusesLockedOrUnaffordableItems()
	{
		// 1500 gold pays for the 1000-gold red shirt and leaves 500, which is short of the blue
		// shirt's sale price of 800.
		Menu(1500);
		Assert.Equal(1, PlayerPrefs.GetInt("SaleEvent/WinterSale", 0)); // its popup was shown at the menu, once
		Play.Do(ToShirts);
		Assert.Contains("\"BlueShirt\" \"NEW\"", Show()); // hidden, but on sale: listed with the new-item badge
		Assert.Contains("\"BlueShirt (sale)\" \"800\"", Play.Do("Panel_Main_Item_Sub/List/IconBlueShirt Press", "show"));
		Play.Do("Panel_Main_Item_Sub/List/IconRedShirt Press", "Panel_Main_Item_Sub/Buy Press");
		// The bought shirt is worn at once, and its effect puts the player's jab upgrade at 2.
		Assert.True(SaveData.IsWearedItem(0));
		Assert.Equal(500, SaveData.GetCoin());
		Assert.Equal(2, GameManager.instance.player.upgrades.jab);
		Assert.Contains("\"RedShirt\" \"(worn)\"", Show());

		// The OK box and the achievement popup come from this first purchase. After them, the gold
		// shirt is refused because it needs level 3.
		Play.Do("UIMessageBox/OK Press", "PopupAchievementComplete/OK Press", "Panel_Main_Item_Sub/List/IconGoldShirt Press", "Panel_Main_Item_Sub/Buy Press");
		Assert.Contains("\"You need level 3 for this item. Level up now?\"", Show());
		Play.Do("UIMessageBox/No Press", "Panel_Main_Item_Sub/List/IconBlueShirt Press", "Panel_Main_Item_Sub/Buy Press");
		Assert.Contains("\"Not enough gold.\"", Show());
		// Yes on the not-enough-gold box opens the coin popup.
		Assert.Contains("PopupGetCoin", Play.Do("UIMessageBox/Yes Press", "show"));
		// Items 3 and 4 stay unbought, so the refusals leave the gold at 500.
		Assert.False(SaveData.IsItemPurchased(3) || SaveData.IsItemPurchased(4));
		Assert.Equal(500, SaveData.GetCoin());
	}

	[Fact]
	public void ASetPartLeadsToTheSetAndTheDuplicateSetIsBoughtWithItsEffect()
	{
		// Gold trace: 4000, minus 1000 for the pants, leaves 3000. Minus 2000 for the set leaves
		// 1000.
		Menu(4000);
		Play.Do(ToShirts);
		Play.Do("Panel_Main_Item_Sub/Back Press", "Panel_Main_Item/ShopPants Press", "wait 1", "Panel_Main_Item_Sub/List/IconRedPants Press",
			"Panel_Main_Item_Sub/Buy Press");
		Assert.Contains("\"This item is part of a set. See the set?\"", Show());
		// No declines the set, which brings up the offer to buy only the part. Yes then buys the
		// pants.
		Assert.Contains("\"Buy just this part?\"", Play.Do("UIMessageBox/No Press", "show"));
		Play.Do("UIMessageBox/Yes Press", "UIMessageBox/OK Press", "PopupAchievementComplete/OK Press");
		Assert.True(SaveData.IsItemPurchased(1));
		Assert.Equal(3000, SaveData.GetCoin());

		Play.Do("Panel_Main_Item_Sub/Back Press", "Panel_Main_Item/ShopSet Press", "wait 1", "Panel_Main_Item_Sub/List/IconRedSet Press",
			"Panel_Main_Item_Sub/Buy Press");
		// Owning the pants triggers the duplicate-set warning, and OK buys the whole set anyway.
		Assert.Contains("\"You already own part of this set. Buy the whole set anyway?\"", Show());
		Play.Do("UIMessageBox/OK Press");
		Assert.Equal(1000, SaveData.GetCoin());
		Assert.True(SaveData.IsWearedItem(1) && SaveData.IsWearedItem(2));
		StatUpgradeInfo stats = GameManager.instance.player.upgrades;
		// Only items 1 and 2 are worn here, so the totals match the set's own effect string of Jab
		// +1, Hook +2, Uppercut +2.
		Assert.Equal(new[] { 1, 2, 2 }, new[] { stats.jab, stats.hook, stats.uppercut });
	}

	[Fact]
	public void AnOwnedItemWonAgainIsUpgradedUpToItsMaximum()
	{
		Menu();
		SaveData.SetItemPurchased(0, true);
		ShopItemInfo shirt = ShopData.instance.GetItemInfo(0);
		LeagueManager league = GameManager.leagueManager;
		// League index 0 offers item 0 as its reward, and that is the shirt already owned.
		league.NewLeague(Constants.instance.leagues[0].id, 0);
		Assert.Equal(new[] { 0 }, league.rewardItems);
		league.player.rankingIndex = 0; // the player won the league
		// Winning a reward that is already owned upgrades it instead of granting it again.
		league.WinningReward();
		Assert.Equal(1, shirt.UpgradeCount);
		Assert.Contains("\"RedShirt +1\"", Play.Do("wait 0.5", "show"));
		Play.Do("Panel_Popup_ItemUpgrade/OK Press");
		// The second win takes it to its maximum of 2, and the popup already says it is fully
		// upgraded. A third win changes nothing.
		league.WinningReward();
		Assert.Contains("\"RedShirt is fully upgraded.\"", Show());
		Play.Do("Panel_Popup_ItemUpgrade/OK Press");
		league.WinningReward();
		Assert.Contains("\"RedShirt is fully upgraded.\"", Show());
		Assert.Equal(2, shirt.UpgradeCount);
		// The shirt's base jab of +2 plus 2 from its two upgrades shows as +4.
		Assert.Contains("Jab +4(Upgrade+2)", shirt.GetItemMergedEffectString());
	}

	[Fact]
	public void TrainingBuysAStatAtARisingPriceAndRefusesAtTheLimits()
	{
		// The save is kept so the game can be restarted on it once jab has been raised to its
		// limit.
		string prefs = Menu();
		Play.Do("Panel_Main_Village/Training Press", "UIMessageBox/OK Press", "wait 1", "Panel_Main_Play_Career_Training/List/IconTrainJab Press");
		Assert.Contains("\"TrainJab\" \"100\"", Show());
		// The purchase takes jab to 1 and the price from 100 to 200, matching CalcTrainingPrice at
		// 0 and 1 points.
		string after = Play.Do("Panel_Main_Play_Career_Training/Buy Press", "show");
		Assert.Contains("\"TrainJab\" \"200\"", after);
		Assert.Contains("\"JAB +1\"", after);
		Assert.Equal(1, SaveData.GetUpgrade().jab);
		Assert.Equal(900, SaveData.GetCoin());

		// Saved before the restart, so the restarted game reads jab at _statusPointMax.
		SaveData.SetUpgrade(new StatUpgradeInfo { jab = Constants.instance._statusPointMax });
		Play.Boot(prefs);
		Play.Do("A_Title/TouchToStart Press", "wait 2", "Panel_Main_Village/Training Press", "wait 1",
			"Panel_Main_Play_Career_Training/List/IconTrainJab Press", "Panel_Main_Play_Career_Training/Buy Press");
		Assert.Contains("\"TrainJab\" \"0\"", Show()); // the stat is at its limit: no price
		Assert.Contains("\"This item is not available.\"", Show());
		Assert.Equal(900, SaveData.GetCoin());
		// Jab at its limit plus health filling the rest makes the training total equal
		// _trainLimitTotal.
		SaveData.SetUpgrade(new StatUpgradeInfo { jab = Constants.instance._statusPointMax, health = Constants.instance._trainLimitTotal - Constants.instance._statusPointMax });
		// UpdatePrice recomputes the shop prices from the saved upgrades, and after it item 5's
		// gold price is 0.
		ShopData.instance.UpdatePrice();
		Assert.Equal(0, ShopData.instance.GetItemInfo(5).coin); // the training total is at its limit: nothing more to buy
	}

	[Fact]
	public void SkillsAreBoughtUpgradedPreviewedAndUnlockedByTraining()
	{
		Menu(5000);
		// The fourth icon is saved as skill 3. After the purchase and its OK, a second Buy opens
		// the upgrade popup.
		Play.Do("Panel_Main_Village/Skill Press", "UIMessageBox/OK Press", "wait 1", "Panel_Main_Shop_Skill/Skills Press", "wait 1",
			"Panel_Main_Shop_Skill_Sub/List/SkillIcon#4 Press", "Panel_Main_Shop_Skill_Sub/Buy Press",
			"UIMessageBox/OK Press", "Panel_Main_Shop_Skill_Sub/Buy Press");
		Assert.Contains("\"Double Jab\" \"LV 1\"", Show());
		Play.Do("PopupSkillUpgrade/BuyBtn Press", "UIMessageBox/OK Press", "wait 2");
		Assert.Equal(2, SaveData.GetSkillLevel(3));
		Assert.Equal(5000 - 1000 - 50, SaveData.GetCoin()); // Double Jab in gold: its upgrade priced as the other skills'

		// The player must be idle first, so a state change can only come from the preview.
		Assert.True(GameManager.instance.player.CheckState(Athlete.StateID.IDLE));
		Play.Do("Panel_Main_Shop_Skill_Sub/Preview Press");
		Assert.True(GameManager.instance.player.CheckState(Athlete.StateID.ATTACK)); // the double jab plays on the player

		Play.Do("Panel_Main_Shop_Skill_Sub/List/SkillIcon#2 Press", "Panel_Main_Shop_Skill_Sub/Buy Press");
		// Skill #2 needs stats the new player lacks, so it stays at level 0 and Yes leads to
		// training. One health point bought there unlocks Regeneration.
		Assert.Contains("\"Your stats are too low for this skill. Train now?\"", Show());
		Assert.Equal(0, SaveData.GetSkillLevel(1));
		string trained = Play.Do("UIMessageBox/Yes Press", "wait 1", "Panel_Main_Play_Career_Training/List/IconTrainHealth Press",
			"Panel_Main_Play_Career_Training/Buy Press", "wait 1", "show");
		Assert.Contains("\"Skill unlocked!\" \"Regeneration\"", trained);
	}

	[Fact]
	public void DoubleJabIsBoughtAndUpgradedWithGold()
	{
		// 1050 gold is exactly Double Jab's 1000 plus its 50-gold upgrade. With zero stars,
		// neither step can be paying in stars.
		Menu(1050, 0);
		Play.Do("Panel_Main_Village/Skill Press", "UIMessageBox/OK Press", "wait 1", "Panel_Main_Shop_Skill/Skills Press", "wait 1",
			"Panel_Main_Shop_Skill_Sub/List/SkillIcon#4 Press", "Panel_Main_Shop_Skill_Sub/Buy Press", "UIMessageBox/OK Press",
			"Panel_Main_Shop_Skill_Sub/Buy Press", "PopupSkillUpgrade/BuyBtn Press");
		Assert.Equal(new[] { 2, 0 }, new[] { SaveData.GetSkillLevel(3), SaveData.GetCoin() });
	}

	[Fact]
	public void TheChosenMegaPunchIsKeptForTheNextFight()
	{
		// Choosing the untrained skill offers the skill shop. Buying #5 there and going back lets
		// the same icon select it.
		string prefs = Menu(5000);
		Play.Do("Panel_Main_Village/Arcade Press", "UIMessageBox/OK Press", "wait 1", "Panel_Main_Play_Exhibition/SkillSelect Press",
			"PopupSkillSelect/List/SkillIcon Press");
		Assert.Contains("\"This skill is not trained yet.\"", Show());
		Play.Do("UIMessageBox/Yes Press", "wait 1", "Panel_Main_Shop_Skill/Skills Press", "wait 1", "Panel_Main_Shop_Skill_Sub/List/SkillIcon#5 Press",
			"Panel_Main_Shop_Skill_Sub/Buy Press", "UIMessageBox/OK Press", "Panel_Main_Shop_Skill_Sub/Back Press",
			"wait 1", "Panel_Main_Play_Exhibition/SkillSelect Press", "PopupSkillSelect/List/SkillIcon Press", "PopupSkillSelect/Close Press");
		Assert.Equal(4, SaveData.GetMegaPunchSkill());
		Assert.Contains("SkillSelect/Icon=Hurricane", Show());

		// Booting on the save again loads the chosen skill into the player's megaPunchData.
		Play.Boot(prefs);
		Play.Do("A_Title/TouchToStart Press", "wait 2");
		Assert.Equal("Hurricane", GameManager.instance.player.megaPunchData.name);
	}

	[Fact]
	public void ALevelIsBoughtWithStarsAndItsPointSpentOnAStat()
	{
		// One star pays the level-up fee exactly and leaves none for a second try.
		Menu(1000, 1);
		Play.Do("Panel_Main_Village/Stats Press", "wait 1", "Panel_Main_Stats/LevelUp Press");
		Assert.Contains("\"Level-up fee: 1 Stars\"", Show());
		Assert.Contains("[Sound] Scoring", Play.Do("PopupGetLevel/Training Press", "wait 1")); // a sound by its name
		Assert.Equal(new[] { 2, 0 }, new[] { SaveData.GetLevel(), SaveData.GetTallenor() });
		Assert.Contains("\"Not enough Stars.\"", Play.Do("PopupGetLevel/Training Press", "wait 1", "show"));
		Assert.Equal(2, SaveData.GetLevel());

		// The level's one status point goes to jab, and Close saves it.
		Play.Do("UIMessageBox/No Press", "PopupGetLevel/Close Press", "Panel_Main_Stats/StatusUp Press", "wait 1", "PopupStatusUpgrade/UpJab Press",
			"PopupStatusUpgrade/Close Press", "wait 2");
		Assert.Equal(1, SaveData.GetLevelStatus().jab);
		Assert.Equal(0, GameEventHandler.GetLeftStatusPoint());
		Assert.Contains("\"Level 2\" \"Stars 0\" \"Gold 1,000\" Flag=kr \"Health\" \"0\" \"Stamina\" \"0\" \"Jab\" \"1\"", Show());
	}

	[Fact]
	public void BoostersAreBoughtAndUsedByTheNextMatchReward()
	{
		Menu(1000, 10);
		SaveData.SetShowTutorial(false);
		// The coin booster costs 500 gold and the XP booster costs 2 stars, and each gives three
		// uses.
		Play.Do("Panel_Main_Village/CoinBoost Press", "PopupBoostCoin/Buy Press", "UIMessageBox/OK Press", "Panel_Main_Village/XpBoost Press",
			"PopupBoostXp/Buy Press", "UIMessageBox/OK Press");
		Assert.Equal(new[] { 3, 3, 500, 8 }, new[] { SaveData.GetBoostCount(eBoosterType.COIN), SaveData.GetBoostCount(eBoosterType.XP), SaveData.GetCoin(), SaveData.GetTallenor() });
		Assert.Contains("CoinBoost=CoinBoostOn XpBoost=XpBoostOn", Show());

		// With only one coin use left, the next match's reward uses it up, and the run-out notice
		// follows.
		SaveData.SetBoostCount(eBoosterType.COIN, 1);
		Play.Do("Panel_Main_Village/Arcade Press", "UIMessageBox/OK Press", "wait 1", "Panel_Main_Play_Exhibition/Start Press", "wait 1", "Panel_AD/Next Press");
		// Passes rounds until the reward has taken an XP use, at most five times.
		for (int i = 0; i < 5 && SaveData.GetBoostCount(eBoosterType.XP) == 3; i++) Play.Do("wait 65", "Panel_InGame_Corner/Skip Press");
		Assert.Equal(new[] { 0, 2 }, new[] { SaveData.GetBoostCount(eBoosterType.COIN), SaveData.GetBoostCount(eBoosterType.XP) });
		string notices = "";
		// Each pass shows the screen and then dismisses the result boxes. It stops after four
		// passes or once the run-out notice has been seen.
		for (int i = 0; i < 4 && !notices.Contains("has run out"); i++)
			notices += Play.Do("wait 1", "show", "UIMessageBox/Cancel Press", "UIMessageBox/OK Press", "PopupStatusUpgrade/Close Press");
		Assert.Contains("\"Gold x2 has run out.\"", notices);
	}

	[Fact]
	public void AchievementsListTheirRatesAndAPurchaseCompletesOneWithItsReward()
	{
		Menu(1000, 0);
		string list = Play.Do("Panel_Main_Village/Mission Press", "wait 1", "show");
		// None of the four achievements is done yet.
		Assert.Contains("\"Completed 0/4\"", list);
		Assert.Contains("\"First purchase\" \"0%\"", list);
		Play.Do("Panel_Main_Achievement/Back Press", "wait 1");
		Play.Do(ToShirts);
		// This first purchase completes First purchase, and its reward puts 5 stars onto the zero
		// set by Menu.
		Play.Do("Panel_Main_Item_Sub/List/IconRedShirt Press", "Panel_Main_Item_Sub/Buy Press", "UIMessageBox/OK Press");
		Assert.Contains("\"Achievement complete!\" \"First purchase\" \"Reward: 5 Stars\"", Show());
		Assert.Equal(5, SaveData.GetTallenor());
		Play.Do("PopupAchievementComplete/OK Press", "Panel_Main_Item_Sub/Back Press", "Panel_Main_Item/Back Press", "wait 1", "Panel_Main_Village/Mission Press", "wait 1");
		Assert.Contains("\"First purchase (done)\" \"100%\"", Show());
		Assert.Contains("\"Completed 1/4\"", Show());
	}

	[Fact]
	public void OptionsAreKeptAcrossARestartAndApplied()
	{
		string prefs = Menu();
		Play.Do("Panel_Main_Village/Option Press", "wait 1");
		// Each press turns one option from on to off.
		foreach (string toggle in new[] { "Bgm", "Sound", "Vibration", "Tutorial", "LocalPush" }) Play.Do("Panel_Main_Option/" + toggle + " Press");
		Assert.Equal(0f, AudioListener.volume);

		// Restarting on the same save checks that the options are read back from the save, not
		// only held in memory.
		Play.Boot(prefs);
		Play.Do("A_Title/TouchToStart Press", "wait 2", "Panel_Main_Village/Option Press", "wait 1");
		string options = Show();
		Assert.Contains("Bgm=Off \"Sound\" Sound=Off \"Vibration\" Vibration=Off \"Tutorial\" Tutorial=Off \"LocalPush\" LocalPush=Off", options);
		// The CS code is shown in lower case.
		Assert.Contains("\"Version 1.0.0\" \"Build 1\" \"CS code " + RalratiaHelper.getCSCode().ToLower() + "\"", options);
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(SaveData.IsShowTutorial());
		// Turning Tutorial and Sound back on brings the volume back to 1 and makes the next match
		// show the tutorial popup again.
		Play.Do("Panel_Main_Option/Tutorial Press", "Panel_Main_Option/Sound Press", "Panel_Main_Option/Back Press", "wait 1",
			"Panel_Main_Village/Arcade Press", "UIMessageBox/OK Press", "wait 1", "Panel_Main_Play_Exhibition/Start Press", "wait 1", "Panel_AD/Next Press", "wait 2");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Contains("PopupTutorial", Show());
	}

	// The rules the jobs rest on.

	[Fact]
	public void EffectsAddUpOnSetsAndStopAtTheStatAndTotalLimits()
	{
		Menu();
		SetItemInfo set = ShopData.instance.GetSetItem(0);
		Assert.Equal("[#D7005F]Jab +1, Hook +2, Uppercut +2\n", set.GetItemMergedEffectString());
		StatUpgradeInfo stats = new StatUpgradeInfo();
		// The effects of several items add up per stat in the given StatUpgradeInfo.
		ShopData.ApplyItemEffect(stats, new[] { 0, 1, 2 });
		Assert.Equal(new[] { 3, 2, 2 }, new[] { stats.jab, stats.hook, stats.uppercut });

		// With _min and _max both 5, the amount is 5 whatever is picked between them.
		ItemEffect five = new ItemEffect { _type = StatUpgradeInfo.Type.JAB, _min = 5, _max = 5 };
		StatUpgradeInfo near = new StatUpgradeInfo { jab = 8, hook = 0 };
		// Jab 8 plus 5 is 13, which is cut to the per-stat limit of 10.
		five.Apply(near, 10, 100);
		Assert.Equal(10, near.jab); // per-stat limit
		StatUpgradeInfo full = new StatUpgradeInfo { hook = 18 };
		// Hook 18 leaves only 2 under the total limit of 20, so jab gains just 2 of the 5.
		five.Apply(full, 10, 20);
		Assert.Equal(2, full.jab); // total limit
		// Hook 18 minus 30 would be -12, so the loss stops at 0.
		new ItemEffect { _type = StatUpgradeInfo.Type.HOOK, _min = -30, _max = -30 }.Apply(full, 10, 20);
		Assert.Equal(0, full.hook); // a loss stops at zero
	}

	[Fact]
	public void PricesFollowTheirFormulas()
	{
		// Gold prices for 0, 1, 10 and 1000 points are 100, 200, 2000 and 20000. Star prices for
		// 0, 10 and 1000 points are 1, 20 and 200. Neither rises in step with the points.
		Assert.Equal(new[] { 100, 200, 2000, 20000 }, new[] { 0, 1, 10, 1000 }.Select(n => GameEventHandler.CalcTrainingPrice(StatUpgradeInfo.Type.JAB, n, false)));
		Assert.Equal(new[] { 1, 20, 200 }, new[] { 0, 10, 1000 }.Select(n => GameEventHandler.CalcTrainingPrice(StatUpgradeInfo.Type.JAB, n, true)));
		// The passive skill's gold price is 100 at level 0 and 400 at level 3. With the flag set,
		// level 3 costs 250.
		Assert.Equal(new[] { 100, 400, 250 }, new[] { GameEventHandler.CalcSkillPricePassive(false, 100, 0),
			GameEventHandler.CalcSkillPricePassive(false, 100, 3), GameEventHandler.CalcSkillPricePassive(true, 100, 3) });
		// Mega punch costs 300 at base 4000 and level 3, and 30 with the flag set at base 1000 and
		// level 7. An active skill with the flag set costs 10 at base 1000 and level 3.
		Assert.Equal(new[] { 300, 30, 10 }, new[] { GameEventHandler.CalcSkillPriceMegaPunch(false, 4000, 3),
			GameEventHandler.CalcSkillPriceMegaPunch(true, 1000, 7), GameEventHandler.CalcSkillPriceActive(true, 1000, 3) });
		// 3 cash exchanges to 150 gold, which is 50 gold for each unit.
		Assert.Equal(150, new ShopItemInfo { _cash = true, _coin = 3 }.ExchangeToGold());
	}
}
