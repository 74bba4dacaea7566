using UnityEngine;
using Xunit;

// A quick match from the main menu, played through the start's scene with touches and buttons only.
public class FightTests
{
	static GameManager Gm { get { return GameManager.instance; } }

	// A new player on the menu starts a quick match against the first boxer (its help, the ad and the tutorial seen);
	// beforeMatch runs on the menu.
	static void StartQuickMatch(System.Action beforeMatch = null)
	{
		Play.Menu();
		beforeMatch?.Invoke();
		Play.Do("Panel_Main_Village/Arcade Press", "UIMessageBox/OK Press", "Panel_Main_Play_Exhibition/Start Press", "wait 1", "Panel_AD/Next Press",
			"wait 4", "PopupTutorial/Next Press", "wait 3");
		Assert.True(Gm.CheckGameState(GameManager.GameStateID.FIGHTING));
	}

	// Runs the player's command (skipping the corner between rounds) until the match has a winner; returns the log.
	static string PlayUntilResult(params string[] commands)
	{
		string log = "";
		for (int i = 0; i < 300 && Gm.winner == null; i++)
			log += Play.Do(Commands.IsShown("Panel_InGame_Corner") ? new[] { "Panel_InGame_Corner/Skip Press" } : commands);
		Assert.NotNull(Gm.winner);
		return log;
	}

	// The money of the four reward parts as GameManager's formulas give them from the match's numbers.
	static int RewardMoney()
	{
		int sum = 0;
		for (eRewardType type = eRewardType.INVALID; type <= eRewardType.BONUS; type++)
		{
			Gm.CalcMatchRewardMoney(Gm.player, type, out int money, out int grade);
			sum += money;
		}
		return sum;
	}

	[Fact]
	public void SteadyPunchesKnockTheEnemyOutAndTheWinPaysTheFormulasMoneyAndXpAndUnlocksTheNextBoxer()
	{
		StartQuickMatch();
		int money = SaveData.GetMoney(false);
		Assert.Contains("[Sound] PhotoFlash", PlayUntilResult("tap 300 320", "swipe 300 300 700 300")); // the knock-down's flashes
		Assert.True(Gm.wonMatch && Gm.wonKO && Gm.enemy.downCount > 0);
		int reward = RewardMoney();
		Assert.Equal(money + reward, SaveData.GetMoney(false));
		Assert.Equal(Mathf.Min(reward - reward % 10, Constants.instance.GetMaxExp(2) - 1), SaveData.GetExp());
		string result = Play.Answer(() => Commands.IsShown("Panel_Result")) + Play.Do("wait 4");
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(result, @"\[Sound\] LevelUp")); // the level bar's level-up, once
		Play.Do("Panel_Result/Next Press", "wait 1", "Panel_AD/Next Press");
		Assert.True(SaveData.GetBoxerUnlocked("Kenji") && SaveData.GetArcadeCompleteGrade("Rocky") > 0);
		Assert.Contains("\"Kenji\"", Play.Do("show"));
		Assert.Matches(@"\[Sound\] Ready_Menu(?![\s\S]*\[Sound\] Fight)", Play.Do("back", "wait 2")); // the menu's music again
	}

	// The selector names each stat over its value, and the player; the round opens with the fight music, then
	// the round number and the fight call while the ROUND state lasts (2 s), and then the fight.
	[Fact]
	public void TheSelectorShowsTheStatsAndThePlayerAndTheRoundOpensWithMusicNumberAndFightCall()
	{
		Play.Menu();
		Assert.Contains("\"rocky77\" 1P/Flag=kr \"Health\" \"0\" \"Stamina\" \"0\" \"Jab\" \"0\" \"Hook\" \"0\" \"Uppercut\" \"0\"",
			Play.Do("Panel_Main_Village/Arcade Press", "UIMessageBox/OK Press", "show"));
		string intro = Play.Do("Panel_Main_Play_Exhibition/Start Press", "wait 1", "Panel_AD/Next Press", "wait 4", "PopupTutorial/Next Press");
		Assert.True(Gm.CheckGameState(GameManager.GameStateID.ROUND));
		intro += Play.Do("wait 2");
		Assert.Matches(@"\[Sound\] Fight\r?\n[\s\S]*\[Sound\] Round1[\s\S]*\[Sound\] RoundFight", intro);
		Assert.True(Gm.CheckGameState(GameManager.GameStateID.FIGHTING));
	}

	[Fact]
	public void DoingNothingLetsTheEnemyKnockThePlayerOutAndRetryStartsTheMatchAgain()
	{
		StartQuickMatch();
		int money = SaveData.GetMoney(false);
		PlayUntilResult("wait 1");
		Assert.False(Gm.wonMatch);
		Assert.True(Gm.player.downCount > 0 && Gm.player.curDP == 0f && Gm.player.record.GetAttackCount(0) + Gm.player.record.GetAttackCount(1) + Gm.player.record.GetAttackCount(2) == 0);
		Assert.Equal(money + RewardMoney(), SaveData.GetMoney(false));
		Play.Answer(() => Commands.IsShown("Panel_Result"));
		Play.Do("Panel_Result/Retry Press", "wait 1", "Panel_AD/Next Press", "wait 3");
		Assert.True(Gm.isPlaying && Gm.winner == null && Gm.CheckGameState(GameManager.GameStateID.FIGHTING), Play.Do("show"));
	}

	[Fact]
	public void HeldGuardTakesOnlyTheGuardDamageAndAWeaveMakesThePunchMiss()
	{
		StartQuickMatch();
		Gm.enemy.runAI = false;
		int jabs = Gm.enemy.record.GetAttackCount(0);
		AttackAttribute jab = Constants.GetAttackAttribute(Athlete.NewActionID.JAB_LEFT);
		float dp = Gm.player.curDP;
		Play.Do("guard", "wait 1");
		Gm.enemy.DoAction(Athlete.NewActionID.JAB_LEFT);
		Play.Do("wait 1");
		Assert.Equal(dp - jab._DamageDP._Guard * Gm.enemy.GetAttackPower(), Gm.player.curDP, 3);
		dp = Gm.player.curDP;
		Play.Do("guardoff", "wait 2", "Panel_InGame_VS/Offline/WeaveLeft Press");
		Gm.enemy.DoAction(Athlete.NewActionID.JAB_LEFT);
		Play.Do("wait 1");
		Assert.Equal(dp, Gm.player.curDP);
		Assert.Equal(jabs + 2, Gm.enemy.record.GetAttackCount(0));
	}

	// With the enemy's AI off: a jab of the ready player lands for GameEventHandler's damage and both are ready again; a
	// second jab soon after is a combo; an uppercut that lands while the enemy throws its own is a counter that does
	// more and stuns the enemy until it recovers; punches that empty its DP bring it down.
	[Fact]
	public void PunchesLandForTheFormulasDamageAsCombosAndCountersAndAnEmptyDpBringsTheEnemyDown()
	{
		StartQuickMatch(() => Gm.enemy.runAI = false);
		Athlete p = Gm.player, e = Gm.enemy;
		Assert.True(p.CheckState(Athlete.StateID.IDLE) && e.CheckState(Athlete.StateID.IDLE));
		float dp = e.curDP, hp = e.curHP, damageDP = 0, damageHP = 0, hitDP = 0, hitHP = 0;
		Gm.DoAttack(Athlete.NewActionID.JAB_LEFT);
		Assert.True(p.CheckState(Athlete.StateID.ATTACK));
		Play.Do("wait 0.2");
		GameEventHandler.CalcAttackDamage(ref damageDP, ref damageHP, p, e, NewAttackResult.eResult.HIT);
		Assert.Equal(new[] { dp - damageDP, hp - damageHP }, new[] { e.curDP, e.curHP });
		Assert.True(e.CheckState(Athlete.StateID.READY));
		Play.Do("wait 1.5");
		Assert.True(p.CheckState(Athlete.StateID.IDLE) && e.CheckState(Athlete.StateID.IDLE));
		Gm.DoAttack(Athlete.NewActionID.JAB_RIGHT);
		Play.Do("wait 0.2");
		Assert.Equal(2, Gm.comboHitCount);
		Assert.Equal(damageDP, e.damages[(int)GameManager.DamageType.COMBO_DAMAGE]);

		Play.Do("wait 1.5");
		dp = e.curDP;
		UnityEngine.Random.seed = 7; // the stun is a roll (GameEventHandler.CheckGroggy): this one succeeds
		Gm.DoAttack(Athlete.NewActionID.UPPERCUT_LEFT);
		Play.Do("wait 0.06");
		e.DoAction(Athlete.NewActionID.UPPERCUT_LEFT);
		Play.Do("wait 0.2");
		GameEventHandler.CalcAttackDamage(ref damageDP, ref damageHP, p, e, NewAttackResult.eResult.COUNTER);
		GameEventHandler.CalcAttackDamage(ref hitDP, ref hitHP, p, e, NewAttackResult.eResult.HIT);
		Assert.Equal(dp - damageDP, e.curDP);
		Assert.True(damageDP > hitDP && e.CheckState(Athlete.StateID.GROGGY));
		Play.Do("wait 5");
		Assert.True(e.CheckState(Athlete.StateID.IDLE));
		for (int i = 0; i < 30 && !e.down; i++)
		{
			Gm.DoAttack(Athlete.NewActionID.HOOK_LEFT);
			Play.Do("wait 1");
		}
		Assert.True(e.curDP == 0f && e.downCount == 1 && e.CheckState(Athlete.StateID.DOWN));
	}

	// One jab, then neither boxer punches to the end of the last round: the decision gives the match to the boxer that
	// DidWinTheGame names, without a KO; the grades follow from the match's numbers (offense: no special damage, D;
	// defense: full HP, S; bonus: first hit 5% + perfect 10%, B) and the complete grade counts only the defense S.
	[Fact]
	public void TheDecisionPicksTheWinnerDidWinTheGameGivesAndGradesTheWinByItsNumbers()
	{
		StartQuickMatch(() => Gm.enemy.runAI = false);
		Play.Do("tap 300 320");
		PlayUntilResult("wait 1");
		Assert.True(Gm.wonMatch && Gm.DidWinTheGame(Gm.player) && !Gm.wonKO);
		Assert.Equal(1, SaveData.GetArcadeCompleteGrade("Rocky"));
		Play.Answer(() => Commands.IsShown("Panel_Result"));
		string shown = Play.Do("show");
		Assert.True(shown.Contains("\"Offense\" \"250 Gold\" Grade=D") && shown.Contains("\"Defense\" \"500 Gold\" Grade=S")
			&& shown.Contains("\"Bonus\" \"150 Gold\" Grade=B"), shown);
	}

	// With the mega punch Hurricane bought (the first one bought is the one chosen): the hits taken fill the rage gauge;
	// the full gauge drains with the match clock (1 / CalcRageTime(mental) a second); the mega-punch button spends it and
	// throws Hurricane's four punches, then its finish damage (CalcMegaPunchDamage); below half HP the gauge stays full.
	// A quick match with the Hurricane mega punch bought, played until hits taken fill the rage gauge and the rage and
	// mega-punch tutorials are read; the enemy's AI is then stopped.
	static void UntilRage()
	{
		StartQuickMatch(() => { SaveData.SetCoin(3000); Gm.BuySkill(4); Play.Do("UIMessageBox/OK Press"); });
		for (int i = 0; i < 100 && !Gm.player.isRage; i++)
			Play.Do("wait 0.5");
		Gm.enemy.runAI = false;
		Play.Do("wait 4", "PopupTutorial/Next Press", "wait 4", "PopupTutorial/Next Press", "wait 1");
	}

	// The punches the boxer threw, by category (jab, hook, uppercut).
	static int[] AttackCounts(Athlete boxer) { return new[] { boxer.record.GetAttackCount(0), boxer.record.GetAttackCount(1), boxer.record.GetAttackCount(2) }; }

	// Half a second of the fight going on: the player gets up when down and skips the corner.
	static void FightOn() { Play.Do(Commands.IsShown("Panel_InGame_Down") ? "tap 480 320 80" : Commands.IsShown("Panel_InGame_Corner") ? "Panel_InGame_Corner/Skip Press" : "wait 0.5"); }

	[Fact]
	public void RageDrainsWithTheClockTheMegaPunchEndsInItsFinishDamageAndBelowHalfHpRageStays()
	{
		UntilRage();
		Athlete p = Gm.player, e = Gm.enemy;
		float gauge = p.rageGauge, dp = e.curDP, hp = e.curHP, damageDP = 0, damageHP = 0;
		Play.Do("wait 1");
		Assert.Equal(gauge - 1f / GameEventHandler.CalcRageTime(p.upgrades.mental), p.rageGauge, 3);
		Play.Do("Panel_InGame_VS/Offline/MegaPunch Press", "wait 3");
		GameEventHandler.CalcMegaPunchDamage(ref damageDP, ref damageHP, p, e);
		Assert.Equal(new[] { dp - damageDP, hp - damageHP }, new[] { e.curDP, e.curHP });
		Assert.Equal(new[] { 2, 1, 1 }, AttackCounts(p));
		Assert.False(p.isRage);

		for (int i = 0; i < 200 && !(p.curHP < p.maxHP / 2 && Gm.CheckGameState(GameManager.GameStateID.FIGHTING)); i++)
			FightOn();
		e.runAI = false;
		Play.Do("wait 1");
		Assert.True(p.isRage && p.rageGauge == 1f && Gm.CheckGameState(GameManager.GameStateID.FIGHTING));
	}

	// A mega punch whose opening punch misses (the enemy weaves) ends with it; a tap while it flies
	// queues a punch, a tap in its recovery throws one at once (the rage filled again by the enemy's hits): each lands as
	// a plain jab, not the start of the combo.
	[Fact]
	public void AMissedMegaPunchEndsAndTheNextPunchQueuedOrThrownLandsPlain()
	{
		UntilRage();
		Athlete p = Gm.player, e = Gm.enemy;
		foreach (string beforeTap in new[] { "wait 0.1", "wait 0.35" })
		{
			for (int i = 0; i < 200 && !p.isRage; i++)
				FightOn();
			e.runAI = false;
			Play.Do("wait 1.5");
			int[] counts = AttackCounts(p);
			counts[0] += 2;
			e.DoAction(Athlete.NewActionID.WEAVING_L);
			Play.Do("wait 0.7");
			Gm.DoMegaPunch();
			Play.Do(beforeTap, "tap 300 320");
			Assert.Equal(1, p.curAttackLevel);
			Play.Do("wait 3");
			Assert.Equal(counts, AttackCounts(p));
			Assert.False(p.megaPunch);
			e.runAI = true;
		}
	}
}
