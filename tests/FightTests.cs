using UnityEngine;
using Xunit;

// Issue 8: a quick match from the main menu, played through the start's scene with touches and buttons only.
public class FightTests
{
	static GameManager Gm { get { return GameManager.instance; } }

	// A new player on the menu starts a quick match against the first boxer (its help, the ad and the tutorial seen).
	static void StartQuickMatch()
	{
		Play.Boot();
		Play.Register();
		Play.Do("Panel_Main_Village/Arcade Press", "UIMessageBox/OK Press", "Panel_Main_Play_Exhibition/Start Press", "Panel_AD/Next Press",
			"wait 2", "PopupTutorial/Next Press", "wait 3");
		Assert.True(Gm.CheckGameState(GameManager.GameStateID.FIGHTING));
	}

	// Runs the player's command (skipping the corner between rounds) until the match has a winner.
	static void PlayUntilResult(params string[] commands)
	{
		for (int i = 0; i < 300 && Gm.winner == null; i++)
			Play.Do(Commands.IsShown("Panel_InGame_Corner") ? new[] { "Panel_InGame_Corner/Skip Press" } : commands);
		Assert.NotNull(Gm.winner);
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

	// Answers the result's popups until the result panel with Retry/Next shows.
	static void ThroughResultPopups()
	{
		for (int i = 0; i < 12 && !Commands.IsShown("Panel_Result"); i++)
			Play.Do(Commands.IsShown("UIMessageBox") ? "UIMessageBox/OK Press"
				: Commands.IsShown("PopupStatusUpgrade") ? "PopupStatusUpgrade/Close Press" : Commands.IsShown("PopupAchievementComplete") ? "PopupAchievementComplete/OK Press"
				: Commands.IsShown("Panel_Popup_DailyEvent_Reward") ? "Panel_Popup_DailyEvent_Reward/OK Press" : "wait 1");
		Assert.True(Commands.IsShown("Panel_Result"), Play.Do("show"));
	}

	[Fact]
	public void SteadyPunchesKnockTheEnemyOutAndTheWinPaysTheFormulasMoneyAndXpAndUnlocksTheNextBoxer()
	{
		StartQuickMatch();
		int money = SaveData.GetMoney(false);
		PlayUntilResult("tap 300 320", "swipe 300 300 700 300");
		Assert.True(Gm.wonMatch && Gm.wonKO && Gm.enemy.downCount > 0);
		int reward = RewardMoney();
		Assert.Equal(money + reward, SaveData.GetMoney(false));
		Assert.Equal(Mathf.Min(reward - reward % 10, Constants.instance.GetMaxExp(2) - 1), SaveData.GetExp());
		ThroughResultPopups();
		Play.Do("Panel_Result/Next Press", "Panel_AD/Next Press");
		Assert.True(SaveData.GetBoxerUnlocked("Kenji") && SaveData.GetArcadeCompleteGrade("Rocky") > 0);
		Assert.Contains("\"Kenji\"", Play.Do("show"));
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
		ThroughResultPopups();
		Play.Do("Panel_Result/Retry Press", "Panel_AD/Next Press", "wait 3");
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
}
