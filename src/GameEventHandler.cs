/*
 * Collects the game's balance formulas, price and reward calculations, UI text builders and event
 * callbacks that spawn effects and play sounds. The static Calc and Check methods are mostly
 * arithmetic over levels, stats and Athlete state. The exceptions are the random rolls in
 * CalcMatchResult, CheckGroggy, CalcRecoveryCount and the two league pickers, and ApplyBooster,
 * which also spends a saved booster charge. Skill and training prices dispatch through delegate
 * arrays indexed by enum value, so array order has to match the enum. The instance On* handlers
 * react to game events by creating prefabs under the GUI camera or in the world, playing sounds
 * and updating the rage gauge.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LitJson;
using com.foro57.cross_platform_kit;

public class GameEventHandler
{
	/// <summary>
	/// Static, so every handler instance shares it. OnCommandNotice destroys whatever it holds
	/// before creating the next notice, which leaves only the newest notice on screen.
	/// </summary>
	protected static GameObject lastCommandNotice = null;
	/// <summary>
	/// Maps a caller-chosen key to the name of the GUI object last created for it. CreateGuiEffect
	/// uses it to refuse a second copy while the first still exists. It is per instance, so two
	/// handlers do not see each other's keys.
	/// </summary>
	protected Hashtable _uniqueObjectName = new Hashtable();

	public static float CalcRegenerationPoint(int level)
	{
		return 1.0F * level;
	}

	public static float CalcRegenerationTerm(int level)
	{
		return 3.0F;
	}

	public static float CalcSuperArmorTime(int level)
	{
		// Level 0 and level 1 both give 5 seconds because of the Max; level 4 gives 5 + 3 = 8.
		return 5.0F + 1.0F * Mathf.Max(0, level-1);
	}

	public static float CalcEarlyRagePoint(int level)
	{
		return 0.25F;
	}

	protected delegate int FuncSkillPrice(bool cash, int cost, int level);

	/// <summary>
	/// Indexed by (int)eSkillType, so the order passive, active, basic, mega punch must match the
	/// enum's values. A type whose value is past the last entry throws IndexOutOfRangeException
	/// instead of reaching the null fallback.
	/// </summary>
	protected static FuncSkillPrice[] _skillPriceFuncs = new FuncSkillPrice[]{
		CalcSkillPricePassive,
		CalcSkillPriceActive,
		CalcSkillPriceBasic,
		CalcSkillPriceMegaPunch,
	};

	public static int CalcSkillPrice(eSkillType type, bool cash, int cost, int level)
	{
		var func = _skillPriceFuncs[(int)type];
		if (null == func) {
			return cost;
		}
		return func(cash,cost,level);
	}

	public static int CalcSkillPricePassive(bool cash, int cost, int level)
	{
		// Level 0 is the base purchase and costs exactly cost. Example with cost 100 at level 2:
		// cash gives (100/2)*4 = 200, and coins give 100*3 = 300. With an odd cost the integer
		// halving drops the remainder.
		if (0 == level) {
			return cost;
		}
		if (cash) {
			return (cost / 2) * (level + 2);
		}
		return cost * (level + 1);
	}

	public static int CalcSkillPriceActive(bool cash, int cost, int level)
	{
		if (0 == level) {
			return cost;
		}
		if (cash) {
			// (level - 1) / 3 is integer division, so CeilToInt receives a whole number and
			// changes nothing. The multiplier steps up every three levels: levels 1-3 give 1 and
			// 4-6 give 2. Example with cost 1000 at level 5: cash gives 10*2 = 20, coins give
			// 1000/20*5 = 250.
			return cost / 100 * (Mathf.CeilToInt((level - 1) / 3) + 1);
		}
		return cost / 20 * level;
	}

	public static int CalcSkillPriceBasic(bool cash, int cost, int level)
	{
		return cost;
	}

	public static int CalcSkillPriceMegaPunch(bool cash, int cost, int level)
	{
		if (0 == level) {
			return cost;
		}
		if (cash) {
			return cost / 100 * (Mathf.CeilToInt((level - 1) / 3) + 1);
		}
		// Same cash rule as the active skill, but the coin price grows half as fast: cost 1000 at
		// level 5 gives 1000/40*5 = 125.
		return cost / 40 * level;
	}
	
	public static float CalcAttackSpeed(int level)
	{
		return 1.0F + 0.02F * level;
	}

	public static float CalcLevelPower(int level)
	{
		float p = 1F + 0.01F * level;
		return p;
	}

	public static int CalcExtraAttackChance(int chance, int level)
	{
		// Adds one percentage point per level above 1 and keeps the result within 0..100. Example:
		// chance 10 at level 4 gives 13.
		int c = chance + Mathf.Max(0, level-1) * 1;
		return Mathf.Clamp(c, 0, 100);
	}

	public static void CalcAttackDamage(ref float dp, ref float hp, Athlete hitter, Athlete target, NewAttackResult.eResult result)
	{
		var attack = hitter.curAttack;
		var power = hitter.GetAttackPower();
		// Both damages come from the current attack's per-result tables, scaled by the same attack
		// power. hitter.curAttack must be non-null here.
		dp = attack.damageDP.GetDamage(result) * power;
		hp = attack.damageHP.GetDamage(result) * power;
	}

	public static void CalcMegaPunchDamage(ref float dp, ref float hp, Athlete hitter, Athlete target)
	{
		// Adds 1% per level, so at megaPunchLevel 20 a damageDP of 50 becomes 50*1.2 = 60.
		float levelPower = CalcLevelPower(hitter.megaPunchLevel);
		dp = hitter.megaPunchData.damageDP * levelPower;
		hp = hitter.megaPunchData.damageHP * levelPower;
	}

	public static float CalcRageTime(int mental)
	{
		// 5F * mental is evaluated first as a float, so the division is not truncated. Mental at
		// _statusPointMax gives 10 seconds, and mental 0 gives 5.
		return 5F + 5F * mental / Constants.instance._statusPointMax;
	}

	public static float CalcRageTime(int level, int max)
	{
		return 5F * level / max;
	}

	public static float CalcRageGauge(float deltaTime, float consume)
	{
		return deltaTime * consume;
	}

	public static float CalcRageGauge(Athlete hitter)
	{
		return 0.03F;
	}

	public static float CalcRageGauge(Athlete target, float dp, float hp)
	{
		// The gauge gained by being hit depends only on dp relative to the target's original HP.
		// Example: dp 20 against orgHP 100 adds 0.3.
		return dp / target.orgHP * 1.5F;
	}

	public static float CalcRagePower(int upgrade)
	{
		// Each upgrade point adds 0.007 to the base revenge power, so upgrade 10 adds 0.07.
		return Constants.instance.revengePower + (upgrade * 0.01F * 0.7f);
	}

	public static float CalcStatusPower(AttackAttribute.eCategory type, int upgrade, int maxStatus)
	{
		// The float casts keep the division fractional: upgrade 25 of maxStatus 100 gives 1.25.
		return 1F + (float)upgrade / (float)maxStatus;
	}

	public static float CalcStatHealth(float baseValue, int upgrade)
	{
		return baseValue + upgrade;
	}

	public static float CalcHealth(float maxHP, int condition)
	{
		// condition/100F is a float division. Condition 50 halves maxHP, and anything below 10 is
		// floored to 10% of maxHP.
		float comp = Mathf.Max(0.1F, condition/100F);
		return maxHP * comp;
	}

	public static int CalcLeagueConsumeCondition(float damageRatio)
	{
		// Damage ratios at or above 0.5 cost the full 30 condition. A ratio of 0.25 costs 15, and
		// negative ratios are clamped to 0.
		int c = (int)(30 * (Mathf.Min(damageRatio, 0.5F) / 0.5F));
		return Mathf.Max(0,c);
	}

	public static float CalcZombieHealth(int numDown)
	{
		// Grows by half a unit per down: 0 downs give 0.5, 2 downs give 1.5.
		return (numDown + 1) * 0.5F;
	}

	public static void CalcTrainingTurnDifficulty(TrainingInfo info, int power, int turn, out int length, out int difficulty)
	{
		// Turns past the end of info.turns fall back to length 1 and difficulty 0. A negative turn
		// is not caught and would throw on the array access.
		if (turn < info.turns.Length) {
			length = info.turns[turn].length;
			difficulty = info.turns[turn].difficulty;
		} else {
			length = 1;
			difficulty = 0;
		}
	}

	public static int CalcRankingPoints(int ko, int tko, int lose)
	{
		// A KO counts double and a TKO once. Losses do not reduce points, so ko 3 and tko 2 give
		// 8.
		return ko * 2 + tko;
	}

	public static void CalcMatchResult(ref bool win, ref bool ko, int rp1, int rp2, int pt1, int pt2)
	{
		int point = 0;

		int total = rp1 + rp2;
		// Each roll draws from the combined ranking points. A draw below rp1 is a win, so a larger
		// rp1 share tilts toward winning.
		point = CommonAction.RandomValue(0,total);
		win = (point < rp1) ? true : false;
		point = CommonAction.RandomValue(0,total);
		// The KO roll is made against the winner's own points, rp1 if side 1 won and rp2
		// otherwise. A dominant winner is therefore also more likely to win by KO.
		ko = (point < ((win) ? rp1 : rp2)) ? true : false;
	}

	public static int CalcMissionChance(int matches, int init, bool complete, int losingStreaks)
	{
		int c = 0;
		// Each match adds 25 to the starting chance, capped at 100. Example: init 10 after 2
		// matches gives 60.
		c = Mathf.Clamp(init + matches * 25, 0, 100);
		return c;
	}

	public static int CalcRewardXp(int prevLV, int prevXP, int rewardXP)
	{
		// Drops the last digit: 137 becomes 130. For negative input the % keeps the sign, so -137
		// becomes -130.
		return rewardXP - (rewardXP % 10);
	}

	public static int CalcRewardGoldValue(float time, int goldPerSec, int rewardMin, int rewardMax)
	{
		// Partial seconds are discarded before multiplying. Example: 12.7 seconds at 5 per second
		// gives 60, which is then forced into [rewardMin, rewardMax].
		int v = Mathf.FloorToInt(time) * goldPerSec;
		return Mathf.Clamp(v, rewardMin, rewardMax);
	}

	public static string GetGradeString(int grade)
	{
		string[] gradeString = new string[]{
			"S","A","B","C","D"
		};
		// Grade indices run from 0 for "S" to 4 for "D", matching what CalcRewardGrade returns.
		// Out-of-range grades are clamped, so -1 shows "S" and 9 shows "D".
		int index = Mathf.Clamp(grade, 0, gradeString.Length - 1);
		return gradeString[index];
	}

	public static int CalcRewardGrade(eRewardType type, float point)
	{
		// Offense and defense use strict thresholds, so exactly 0.9 is grade 1 ("A") and 0.95 is
		// grade 0 ("S").
		switch (type) {
		case eRewardType.OFFENSE:
		{
			if (point > 0.9F)
				return 0;
			if (point > 0.7F)
				return 1;
			if (point > 0.5F)
				return 2;
			if (point > 0.3F)
				return 3;
			return 4;
		}
		case eRewardType.DEFENSE:
		{
			if (point > 0.9F)
				return 0;
			if (point > 0.7F)
				return 1;
			if (point > 0.5F)
				return 2;
			if (point > 0.3F)
				return 3;
			return 4;
		}
		case eRewardType.BONUS:
		{
			// Bonus uses inclusive and much lower thresholds: 0.3 or more is grade 0, and 0.12
			// falls into grade 3.
			if (point >= 0.3F)
				return 0;
			if (point >= 0.25F)
				return 1;
			if (point >= 0.15F)
				return 2;
			if (point >= 0.10F)
				return 3;
			return 4;
		}
		}
		// Any reward type not handled above gets grade 0, the top grade.
		return 0;
	}

	public static int CalcBoostValue(eBoosterType type, int v)
	{
		// Coin and XP boosters double the value with the result floored. Any other booster type
		// returns v unchanged.
		switch (type) {
		case eBoosterType.COIN:
			return Mathf.FloorToInt(v * 2.0F);
		case eBoosterType.XP:
			return Mathf.FloorToInt(v * 2.0F);
		}
		return v;
	}

	public static int ApplyBooster(eBoosterType boosterType, int v)
	{
		// Every call that finds a charge applies the boost and saves one fewer charge. Calling it
		// twice for the same reward doubles twice and spends two charges.
		int count = SaveData.GetBoostCount(boosterType);
		if (0 < count) {
			v = CalcBoostValue(boosterType, v);
			SaveData.SetBoostCount(boosterType, count - 1);
		}
		return v;
	}

	public static bool CheckGroggy(Athlete hitter, Athlete target)
	{
		AttackAttribute attack = hitter.curAttack;
		int mental = target.upgrades.mental;
		float p = 0;
		// The base chance comes from the hitter's attack: jab 0, hook 5, uppercut 30. Any other
		// category, or no current attack, leaves it at 0.
		if (null != attack) {
			switch (attack.category) {
			case AttackAttribute.eCategory.JAB:
				p = 00.0f;
				break;
			case AttackAttribute.eCategory.HOOK:
				p = 05.0f;
				break;
			case AttackAttribute.eCategory.UPPERCUT:
				p = 30.0f;
				break;
			}
		}
		// A stun can only happen when the target is caught mid-attack. An idle target or one
		// without a current attack zeroes the chance, and a jab counter also zeroes it. A hook
		// multiplies it by 1.5 and an uppercut by 3.
		if (!target.CheckState(Athlete.StateID.ATTACK)) {
			p *= 0;
		} else {
			AttackAttribute attribute = target.curAttack;
			if (null == attribute) {
				p *= 0;
			} else {
				switch (attribute.category) {
				case AttackAttribute.eCategory.JAB:
					p *= 0;
					break;
				case AttackAttribute.eCategory.HOOK:
					p *= 1.5F;
					break;
				case AttackAttribute.eCategory.UPPERCUT:
					p *= 3F;
					break;
				}
			}
		}
		int v = CommonAction.RandomValue(0,100);
		// The cast binds to p alone, so the fraction is dropped before the mental reduction of
		// 0.5% per point. Example: hook into hook gives 7.5, truncated to 7, and mental 20 makes
		// it 6.3. The result is then compared against a random roll.
		return (int)p * (1.0 - mental * 0.005) > v;
	}

	public static float CalcGroggyTime(Athlete.ActionType hitter, Athlete.ActionType target, int mental)
	{
		// The base time follows the hitter's action, and the target's action then multiplies it.
		// Example: an uppercut into a hooking target gives 4 * 1.5 = 6 seconds. The mental
		// argument does not enter the result.
		float t = 1.0F;
		switch (hitter) {
		case Athlete.ActionType.HOOK:
			t = 2.0F;
			break;
		case Athlete.ActionType.UPPERCUT:
			t = 4.0F;
			break;
		}
		switch (target) {
		case Athlete.ActionType.HOOK:
			t *= 1.5F;
			break;
		case Athlete.ActionType.UPPERCUT:
			t *= 1.2F;
			break;
		}

		return t;
	}

	public static float CalcGroggyTime(Athlete hitter, Athlete target)
	{
		float t = 1.0F;
		AttackAttribute attribute = hitter.curAttack;
		if (null != attribute) {
			switch (attribute.category) {
			case AttackAttribute.eCategory.HOOK:
				t = 2.0F;
				break;
			case AttackAttribute.eCategory.UPPERCUT:
				t = 4.0F;
				break;
			}
		}
		// Same table as the ActionType overload, read from live attacks. The multiplier only
		// applies while the target is in the ATTACK state with a current attack.
		if (target.CheckState(Athlete.StateID.ATTACK)) {
			AttackAttribute attribute2 = target.curAttack;
			if (null != attribute2) {
				switch (attribute2.category) {
				case AttackAttribute.eCategory.HOOK:
					t *= 1.5F;
					break;
				case AttackAttribute.eCategory.UPPERCUT:
					t *= 1.2F;
					break;
				}
			}
		}
		return t;
	}

	public static bool CheckBruise(Athlete target, float deltaDP, float deltaHP)
	{
		// Both ratios are taken against maxHP. A bruise needs the target's DP at or below half and
		// a single DP loss of at least 5%. Example: with maxHP 200 and curDP 80, a deltaDP of 10
		// is exactly 0.05 and bruises.
		float ratioDP = target.curDP / target.maxHP;
		if (ratioDP > 0.5f) {
			return false;
		}
		float damageRatioDP = deltaDP / target.maxHP;
		if (damageRatioDP < 0.05f) {
			return false;
		}
		return true;
	}

	public static float CalcRecoveryIncrease(AnimationCurve curve, float curHP, float maxHP, int stamina)
	{
		float hpRatio = curHP / maxHP;
		// At or below 5% HP the rate is a flat 0.002.
		if (hpRatio <= 0.05F) {
			float rate = 0.002F;
			return rate;
		}
		int s = 30;
		int m = 450;
		float staminaRatio = stamina * 0.01F;
		// (curHP + 30) / (curHP + 450) rises toward 1 as HP grows, so the base rate approaches
		// 0.1. Stamina then scales it up by 1% per point. Example: curHP 120 and stamina 50 give
		// 150/570*0.1*1.5, about 0.039.
		float increase = ((curHP + s) / (curHP + m) * 0.1f) * (1 + staminaRatio);
		return increase;
	}

	public static float CalcRecoveryCount(AnimationCurve curve, float curHP, float maxHP, int stamina)
	{
		// A null curve or zero HP returns the worst count of 10 without rolling.
		if (null == curve || curHP == 0F) {
			return 10;
		}
		float hpRatio = curHP / maxHP;
		int recoveryPercent = (int)(curve.Evaluate(hpRatio) * 100);
		int maxRecovery = 8;
		// Up to eight rolls are made against the curve's percentage for the current HP ratio. The
		// first success returns 2, a success on the second roll returns 3, and so on up to 9.
		// Eight failures return 10.
		for (int i = maxRecovery; i > 0; i--) {
			int v = CommonAction.RandomValue(0,100);
			if (v >= recoveryPercent) {
				continue;
			}
			return 10 - i;
		}
		return 10;
	}

	public static int GetLeftStatusPoint()
	{
		// Points still to spend are the level minus the points already spent, minus one. Example:
		// level 10 with 6 spent leaves 3. Spending more than that makes the result negative.
		return SaveData.GetLevel() - SaveData.GetLevelStatus().GetTotalPoint() - 1;
	}

	public static string GetRegistrationFeeString(int fee)
	{
		// In this format the ',' is the culture's group separator, and the third section handles
		// zero. 12500 gives "12,500", 0 gives "0" and -3000 gives "-3,000".
		string s = "REGISTRATION FEE : $" + fee.ToString("#,#;-#,#;0");
		return s;
	}

	public static string GetRecordString(int ko, int tko, int lose)
	{
		return string.Format("KO {0}. TKO {1}. L{2}",
		                     ko.ToString(),
		                     tko.ToString(),
		                     lose.ToString());
	}

	public static string GetRankingString(int ranking)
	{
		// Ranking is zero-based here, so 0 is shown as "RANK 1.".
		ranking++;
		string s = "RANK " + ranking.ToString() + ".";
		return s;
	}

	public static string GetGradeDeltaString(int deltaGrade)
	{
		if (deltaGrade > 0) {
			return "Level Up";
		} else if (deltaGrade < 0) {
			return "Level Down";
		}
		return string.Empty;
	}

	public static string GetOnlinePlayerLvString(int level) {
		return string.Format("{0}LV", level);
	}

	public static string GetOnlinePlayerRankString(uint ranking) {
		// 0 shows "???", 1 to 3 get their ordinal suffixes, and every other value gets "th", for
		// example 4 gives "4th".
		switch (ranking) {
		case 0:
			return "???";
		case 1:
			return "1st";
		case 2:
			return "2nd";
		case 3:
			return "3rd";
		}
		
		return string.Format("{0}th", ranking);
	}

	public static string GetOnlineMatchReadyRankString(int grade, int score, uint ranking) {
		// Only grade and score appear in the text.
		return string.Format("{0} lv {1} pts", grade, score);
	}

	public static string GetRecoveryPercentString(int percent)
	{
		return string.Format("Tap to Recovery\n{0}%", percent);
	}

	public static string GetItemEffectValue(int before, int after)
	{
		// Example: before 10 and after 13 give "10 +3", after 7 gives "10-3", and equal values
		// give just "10".
		string s = before.ToString();
		int diff = after - before;
		if (diff != 0) {
			s += (diff > 0) ? " +" : "-";
			s += Mathf.Abs(diff).ToString();
		}
		return s;
	}

	public static string GetSkillNameString(string name, int level, int maxLevel)
	{
		// Only the color tag and the name reach the output.
		string s = "[#FFFFFF]";
		return string.Format("{0}{1}", s, name);
	}

	public static string GetSkillLevelString(int level)
	{
		return string.Format ("LV{0}", level);
	}

	public static string[] SelectLeagueEntries(int numEntries, int rpMin, int rpMax)
	{
		BoxerAssociation asssociation = GameManager.theAssociation;
		if (null == asssociation) {
			return new string[0];
		}
		string[] entries = new string[numEntries];
		int index = 0;
		// An rpMax of 0 means no upper bound on ranking points.
		if (rpMax == 0)	rpMax = 999999999;
		ArrayList entryList = new ArrayList();
		foreach (string key in asssociation.boxers.Keys) {
			BoxerData data = asssociation.boxers[key];
			
			// The range is inclusive at both ends, and deleted or retired boxers are skipped. A
			// boxer's real name is used when it is non-empty, and the attribute name otherwise.
			if (rpMin > data.attribute.rankingPoint || rpMax < data.attribute.rankingPoint ||  data.deleted || data.retired) {
				continue;
			}
			if (0 != data.realName.Length) {
				entryList.Add(data.realName);
			} else {
				entryList.Add(data.attribute.name);
			}
		}

		// With more candidates than slots, picks are random, and each pick is removed so no name
		// repeats. With exactly enough, names are copied in the dictionary's enumeration order.
		if (entryList.Count > numEntries) {
			while (index < numEntries) {
				int p = CommonAction.RandomValue(0,entryList.Count - 1);
				entries[index++] = (string)entryList[p];
				entryList.RemoveAt(p);
			}
		} else if (entryList.Count == numEntries) {
			foreach (string name in entryList) {
				entries[index++] = name;
			}
		}
		// With fewer candidates than numEntries neither branch runs, so the returned array has
		// numEntries slots, all null.
		return entries;
	}

	public static string[] SelectEventLeagueEntries(int numEntries)
	{
		BoxerAssociation asssociation = GameManager.theAssociation;
		if (null == asssociation) {
			return new string[0];
		}
		string[] entries = new string[numEntries];
		int index = 0;
		ArrayList entryList = new ArrayList();
		EventLeagueManager manager = GameManager.eventLeagueManager;
		// Candidates are the NPC display names of the current event league at the manager's league
		// level. The same selection rules as SelectLeagueEntries then apply.
		foreach (EventLeagueNpcData data in GameManager.eventLeagueManager.CurrentLeague.LeagueDifficultData[manager.leagueLevel].NpcDatas) {
			entryList.Add(data.NpcDispName);
		}
		
		if (entryList.Count > numEntries) {
			while (index < numEntries) {
				int p = CommonAction.RandomValue(0,entryList.Count - 1);
				entries[index++] = (string)entryList[p];
				entryList.RemoveAt(p);
			}
		} else if (entryList.Count == numEntries) {
			foreach (string name in entryList) {
				entries[index++] = name;
			}
		}
		return entries;
	}

	public static string GetItemDiscountString(float percent)
	{
		// The percentage is rounded to a whole number before display, so 33.4 shows "33%".
		return string.Format("{0}%", Mathf.RoundToInt(percent).ToString());
	}

	public static string GetItemRequireString(ShopItemInfo item)
	{
		string s = string.Empty;
		string reqLvStr = StringTable.instance.GetItem(StringTable.StringId.Item_Require);
		if (0 < item.level) {
			// The color prefix becomes part of the format string, so the table text supplies the
			// {0} that receives the level. Items with level 0 or less get an empty string.
			s = string.Format("[#005F8F]" + reqLvStr, item.level);
		}
		return s;
	}

	public static string GetStatusString(StatUpgradeInfo.Type type)
	{
		if (null == StringTable.instance) {
			return string.Empty;
		}
		// Relies on the Status_* string ids being consecutive and in the same order as
		// StatUpgradeInfo.Type, starting at HEALTH.
		StringTable.StringId id = StringTable.StringId.Status_Health + (int)type;
		return StringTable.instance.GetItem(id);
	}

	public static string GetItemEffectString(ItemEffect ie)
	{
		// "+#;-#;0" shows 5 as "+5", -3 as "-3" and 0 as "0". When min and max differ a "~+max"
		// suffix shows the range.
		string s = string.Format("{0}{1}", GetStatusString(ie._type), ie._min.ToString("+#;-#;0"));
		if (ie._min != ie._max) {
			s += string.Format("~{0}", ie._max.ToString("+#;-#;0"));
		}
		return s;
	}

	public static string GetItemUpgradeEffectString(ItemEffect ie)
	{
		string s = string.Format("({0}{1})", StringTable.instance.GetItem(StringTable.StringId.Common_UpgradeName), ie._min.ToString("+#;-#;0"));
		return s;
	}

	public static string GetItemUpgradeBeforeString(int currentUpgradeCount, ShopItemInfo info)
	{
		List<string> effectList = new List<string>();
		foreach (ItemEffect effectType in info.MergedEffect) {
			ItemEffect eff = info.FindEffectByType(effectType.type);
			try {
				ItemEffect foundEffect = effectType.Clone();
				ItemEffect foundUpgradeEffect = info.FindUpgradeByType(effectType.type).Clone();

				// The current upgrade count is subtracted from both clones. If the upgrade part is
				// still positive, the reduced merged value is what the item had before upgrading.
				foundEffect.ForceSetValue(foundEffect.GetValue() - currentUpgradeCount);
				foundUpgradeEffect.ForceSetValue(foundUpgradeEffect.GetValue() - currentUpgradeCount);
				if (foundUpgradeEffect.GetValue() > 0) {
					effectList.Add(foundEffect.GetString());
				} else if (eff != null) {
					effectList.Add(eff.GetString());
				}
			} catch (Exception) {
				// Any exception while cloning or adjusting falls back to the base effect, the same
				// as when the upgrade part is used up. An effect with no base entry is left out.
				if (eff != null) {
					effectList.Add(eff.GetString());
				}
			}
		}
		return ShopItemInfo.ItemEffectFromList(effectList, "[#D7005F]");
	}

	public static string GetItemEffectString(ShopItemInfo info)
	{
		string s = string.Empty;
		int count = 0;
		foreach (ItemEffect ie in info.MergedEffect) {
			if (count > 0) {
				s += ", ";
			}
			s += ie.GetString();
			count++;
		}
		if (0 < s.Length) {
			s = string.Format("[#00FF00]{0}\n", s);
		}
		return s;
	}

	public static string GetItemMergedEffectString(ShopItemInfo info)
	{
		string s = string.Empty;
		int count = 0;
		foreach (ItemEffect ie in info.MergedEffect) {
			if (count > 0) {
				s += ", ";
			}
			s += ie.GetString();
			// Upgrade suffixes are appended only when the item has been upgraded, once for each
			// upgrade effect of the same type.
			if (info.UpgradeCount > 0) {
				foreach (ItemEffect te in info.UpgradeEffect) {
					if (ie.type == te.type) {
						s += te.GetUpgradeString();
					}
				}
			}
			count++;
		}
		if (0 < s.Length) {
			s = string.Format("[#D7005F]{0}\n", s);
		}
		return s;
	}

	public static string GetItemEffectString(ItemEffect[] effects)
	{
		string s = string.Empty;
		int count = 0;
		foreach (ItemEffect ie in effects) {
			if (count > 0) {
				s += ", ";
			}
			s += ie.GetString();
			count++;
		}
		if (0 < s.Length) {
			s = string.Format("[#D7005F]{0}\n", s);
		}
		return s;
	}

	public static string GetSkillRequireString(StatUpgradeInfo require)
	{
		string s = string.Empty;
		string label = StringTable.instance.GetItem(StringTable.StringId.Skill_Require);
		string all = StringTable.instance.GetItem(StringTable.StringId.Skill_RequireAll);
		int num = 0;
		int lv = 0;
		// The first positive requirement gets the label prefix and later ones are comma-separated.
		// Stats with no requirement are left out.
		for (StatUpgradeInfo.Type i = StatUpgradeInfo.Type.HEALTH; i < StatUpgradeInfo.Type.NUM_TYPE; ++i) {
			lv = require.GetValue(i);
			string statStr = GetStatusString(i);
			if (0 < lv) {
				if (s.Length == 0) {
					s += string.Format("{0}{1} {2}", label, statStr, lv);
				} else {
					s += string.Format(", {0} {1}", statStr, lv);
				}
				++num;
			}
		}

		// When every stat has a positive requirement the list is replaced by the "all" text. The
		// value shown is lv from the last type in the loop.
		if (num == (int)StatUpgradeInfo.Type.NUM_TYPE) {
			s = string.Format("{0} {1}", all, lv);
		}

		if (0 < s.Length) {
			s = string.Format("[#005F8F]{0}\n", s);
		}
		return s;
	}

	public static string GetSkillEffectString(SkillAttribute skill)
	{
		string s = skill.desc;
		if (0 < s.Length) {
			s = string.Format("[#FFFFFF]{0}\n", s);
		}
		return s;
	}

	public static string GetSkillUpgradeString(SkillAttribute skill)
	{
		string s = skill.upgradeDesc;
		if (0 < s.Length) {
			s = string.Format("[#17FF00]{0}\n", s);
		}
		return s;
	}
	
	public static string GetItemCoinString(ShopItemInfo sii)
	{
		// The negative section has no sign, so -1500 and 1500 both show "1,500".
		return sii.coin.ToString("#,#;#,#;0");
	}

	protected delegate int FuncTrainingPrice(int cur, bool cash);

	/// <summary>
	/// Indexed by (int)StatUpgradeInfo.Type, so the order health, mental, jab, hook, upper must
	/// match the enum.
	/// </summary>
	protected static FuncTrainingPrice[] _trainingPriceFuncs = new FuncTrainingPrice[]{
		CalcTrainingPriceHealth,
		CalcTrainingPriceMental,
		CalcTrainingPriceJab,
		CalcTrainingPriceHook,
		CalcTrainingPriceUpper,
	};

	public static int CalcTrainingPrice(StatUpgradeInfo.Type type, int cur, bool cash)
	{
		int index = (int)type;
		var func = _trainingPriceFuncs[index];
		if (null == func) {
			return int.MaxValue;
		}
		return func(cur,cash);
	}

	public static int CalcTrainingPriceJab(int cur, bool cash)
	{
		if (cash) {
			// All five stats share this curve. Example: cur 10 gives 10^1.3 = 19.95, truncated to
			// 19 plus 1, so 20 cash or 2000 coins. Prices stop rising at 200 cash and 20000 coins,
			// and cur 0 costs 1 or 100.
			return Mathf.Min((int)(Mathf.Pow(cur , 1.3f)) + 1, 200);
		}
		return Mathf.Min(((int)Mathf.Pow(cur, 1.3f) + 1) * 100, 20000);
	}

	public static int CalcTrainingPriceHook(int cur, bool cash)
	{
		if (cash) {
			return Mathf.Min((int)(Mathf.Pow(cur , 1.3f)) + 1, 200);
		}
		return Mathf.Min(((int)Mathf.Pow(cur, 1.3f) + 1) * 100, 20000);
	}

	public static int CalcTrainingPriceUpper(int cur, bool cash)
	{
		if (cash) {
			return Mathf.Min((int)(Mathf.Pow(cur , 1.3f)) + 1, 200);
		}
		return Mathf.Min(((int)Mathf.Pow(cur, 1.3f) + 1) * 100, 20000);
	}
	
	public static int CalcTrainingPriceHealth(int cur, bool cash)
	{
		if (cash) {
			return Mathf.Min((int)(Mathf.Pow(cur , 1.3f)) + 1, 200);
		}
		return Mathf.Min(((int)Mathf.Pow(cur, 1.3f) + 1) * 100, 20000);
	}
	
	public static int CalcTrainingPriceMental(int cur, bool cash)
	{
		if (cash) {
			return Mathf.Min((int)(Mathf.Pow(cur , 1.3f)) + 1, 200);
		}
		return Mathf.Min(((int)Mathf.Pow(cur, 1.3f) + 1) * 100, 20000);
	}

	public static string GetTrainingPointString(StatUpgradeInfo upgrade, int total)
	{
		int used = upgrade.GetTotalPoint();
		return string.Format("{0} / {1}", used, total);
	}
	
	public static string GetTrainingResultString(StatUpgradeInfo.Type type, int point)
	{
		// Shows the enum name followed by " +3", " -2" or "0".
		return string.Format("{0}{1}", type.ToString(), point.ToString(" +#; -#;0"));
	}

	protected GameObject CreateGuiEffect(GameObject effect)
	{
		if (null == effect) {
			return null;
		}
		return CommonAction.CreateGameObjectAndAttach(effect, Constants.instance.guiCamera);
	}

	protected GameObject CreateGuiEffect(GameObject effect, string uniqueName)
	{
		if (null == effect) {
			return null;
		}
		// If an object with the name recorded for this key is still found, no second copy is made
		// and null is returned. GameObject.Find only sees active objects.
		if (_uniqueObjectName.ContainsKey(uniqueName)) {
			if (null != GameObject.Find((string)_uniqueObjectName[uniqueName])) {
				return null;
			}
		}
		GameObject obj = CommonAction.CreateGameObjectAndAttach(effect, Constants.instance.guiCamera);

		_uniqueObjectName[uniqueName] = obj.name;
		return obj;
	}

	public void CreateEffect(GameObject prefab, Vector3 position)
	{
		if (null == prefab) {
			return;
		}
		GameObject eff = CommonAction.CreateGameObject(prefab);
		if (null == eff) {
			return;
		}
		eff.transform.position = position;
	}

	public void OnGameSelect()
	{
		ModeEffectPrefabs prefabs = Constants.instance.GetEffectByMode(GameManager.instance.curGameMode);
		if (null != prefabs) {
			CommonAction.CreateGameObject(prefabs.gameSelect);
		}
	}

	public void OnGameStart()
	{
		ModeEffectPrefabs prefabs = Constants.instance.GetEffectByMode(GameManager.instance.curGameMode);
		if (null != prefabs) {
			CommonAction.CreateGameObject(prefabs.gameStart);
		}
	}

	public void OnGameWin()
	{
		ModeEffectPrefabs prefabs = Constants.instance.GetEffectByMode(GameManager.instance.curGameMode);
		if (null != prefabs) {
			CommonAction.CreateGameObject(prefabs.gameWin);
		}
	}

	public void OnGameOver()
	{
		ModeEffectPrefabs prefabs = Constants.instance.GetEffectByMode(GameManager.instance.curGameMode);
		if (null != prefabs) {
			CommonAction.CreateGameObject(prefabs.gameOver);
		}
	}
	
	public void OnMatchResultLevelUp()
	{
		SoundManager.instance.PlaySound("LevelUp");
		GameObject objLevel = (GameObject)ResourceManager.instance.FindResourceWithTag("LevelUp");
		if (null != objLevel) {
			CommonAction.CreateGameObjectAutoAttach(objLevel);
		}
	}

	public void OnMenuSelectQuickPlay()
	{
	}

	public void OnSelectWorldSeries()
	{
	}

	public void OnTrainReady()
	{
	}

	public void OnTrainRun()
	{
	}

	public void OnTrainGood()
	{
	}

	public void OnTrainMiss()
	{
	}

	public void OnBoughtItem()
	{
	}

	public void OnTrainingEnd(StatUpgradeInfo before, StatUpgradeInfo after)
	{
		StatUpgradeInfo.Type type = StatUpgradeInfo.Type.HEALTH;
		// Finds the first stat whose value changed. If none changed, the loop leaves type at
		// NUM_TYPE, and that is the value looked up below.
		for (type = StatUpgradeInfo.Type.HEALTH; type < StatUpgradeInfo.Type.NUM_TYPE; ++type) {
			if (before.GetValue(type) != after.GetValue(type)) {
				break;
			}
		}
		GameObject obj = Constants.instance.effectsTraining.GetValue(type);
		if (null != obj) {
			CommonAction.CreateGameObject(obj);
		}
	}

	public void OnFirstHit(Athlete hitter)
	{
		if (!GameManager.instance.IsPlayer(hitter) || GameManager.instance.curGameMode.modeID
		    == GameModeID.PUB_MODE)	{
			return;
		}
		
		GameObject effect = Constants.instance._EffectInGame.firstHitNotice;
		if (null == effect) {
			return;
		}
		
		CommonAction.CreateGameObjectAutoAttach(effect);
	}

	public void OnComboHit(int combo)
	{
		GameObject effect = null;
		// Every multiple of five, and also 0, uses the extra effect. It falls back to the regular
		// combo effect when the extra one is not set.
		if (combo % 5 == 0) {
			effect = Constants.instance.extraComboHitEffect;
		}
		if (null == effect) {
			effect = Constants.instance.comboHitEffect;
		}
		if (effect) {
			GameObject obj = CommonAction.CreateGameObjectAndAttach(effect,
			                                                        Constants.instance.guiCamera);
			if (obj) {
				string s = combo.ToString();
				foreach (SpriteText text in obj.GetComponentsInChildren<SpriteText>()) {
					text.Text = s;
				}
			}
		}
	}

	public void OnMegaPunchSuccess(Athlete hitter, Athlete target)
	{
		CommonAction.Vibrate();
	}

	public void OnMegaPunchReady(Athlete hitter)
	{
	}

	public void OnTryMegaPunch(Athlete hitter)
	{
	    // If the current dodger attacks while its dodge window is still open, the time scale is
	    // restored first.
	    if (hitter == GameManager.instance.dodger &&  Time.time < GameManager.instance.dodgeEndTime) {
			TimeScaleManager.instance.Restore();		
		}
		GUIEventHandler.instance.ShowRageGauge(hitter, false);
		GUIEventHandler.instance.UpdateRageGauge(hitter);
	}

	public void OnCommandNotice(Athlete target, string str)
	{
		if (!GameManager.instance.IsShowCommandNotice(target)) {
			return;
		}
		// Destroys the previous notice before creating the new one, so notices never stack.
		CommonAction.SafeDestroy(lastCommandNotice);
		GameObject obj = CommonAction.CreateGameObjectAutoAttach(Constants.instance.effectsInGame.commandNotice);
		if (null != obj) {
			foreach (SpriteText text in obj.GetComponentsInChildren<SpriteText>()) {
				text.Text = str;
			}
		}
		lastCommandNotice = obj;
	}

	public void OnTryHit(Athlete hitter)
	{
		string attackName = "AttackBegin";
		SoundManager.instance.PlaySound(attackName);

		// The sound event name is built from the attack category's enum name. Any playing instance
		// is stopped before it is played again. hitter.curAttack must be non-null here.
		string eventName = string.Format("BoxerAttack{0}", hitter.curAttack.category.ToString());
		SoundManager.instance.StopSound(eventName);
		SoundManager.instance.PlaySound(eventName);

	    if (hitter == GameManager.instance.dodger &&  Time.time < GameManager.instance.dodgeEndTime) {
			TimeScaleManager.instance.Restore();		
		}

		OnCommandNotice(hitter, hitter.curAttack.displayName);
	}

	public void OnWeavingSuccess(Athlete hitter, Athlete target)
	{
		if (GameManager.instance.IsPlayer(target))
			SoundManager.instance.PlaySound("PerfectDodge");

		OnCommandNotice(target, StringTable.instance.GetItem(StringTable.StringId.InGame_WeavingSucces));
	}

	public void OnWeavingFail(Athlete hitter, Athlete target)
	{
		OnCommandNotice(target, StringTable.instance.GetItem(StringTable.StringId.InGame_WeavingFail));
	}

	protected void CreateKnockDownTextEffect()
	{
		GameObject effObj = Constants.instance._EffectInGame.knockDown;
		if (effObj) {
			CommonAction.CreateGameObjectAndAttach(effObj, Constants.instance.guiCamera);
		}
	}

	public void OnKnockOut(Athlete sender)
	{
		// The KO effect depends on GameManager's isCleanKO flag.
		if (GameManager.instance.isCleanKO) {
			CreateGuiEffect(Constants.instance.effectsInGame.CleanKO);
		} else {
			CreateGuiEffect(Constants.instance.effectsInGame.knockOut);
		}
	}

	public void OnRoundStart()
	{
		GameObject effObj = Constants.instance._EffectInGame.roundStart;
		if (effObj) {
			GameObject obj = CommonAction.CreateGameObjectAndAttach(effObj, Constants.instance.guiCamera);
			if (obj) {
				string s = GameManager.instance.curRound.ToString();
				foreach (SpriteText text in obj.GetComponentsInChildren<SpriteText>()) {
					text.Text = s;
				}
			}
		}
	}

	public void OnZombieRoundStart()
	{
		GameObject effObj = Constants.instance._EffectInGame.zombieRoundStart;
		if (effObj) {
			CommonAction.CreateGameObjectAutoAttach(effObj);
		}
	}


	public void OnRoundEnd()
	{
		SoundManager.instance.PlaySound(SoundManager.ROUND_END_SOUND_NAME);
		GameObject pre = (GameObject)ResourceManager.instance.FindResourceWithTag("RoundEnd");
		if (pre) {
			CommonAction.CreateGameObjectAndAttach(pre, Constants.instance.guiCamera);
		}
	}

	public void OnResumeFight()
	{
		GameObject effObj = Constants.instance._EffectInGame.resumeFight;
		if (effObj) {
			CommonAction.CreateGameObjectAndAttach(effObj, Constants.instance.guiCamera);
		}
	}

	public void OnDown()
	{
		CreateKnockDownTextEffect();
		CommonAction.Vibrate();
		GUIEventHandler.instance.ShowPauseButton(false);
	}

	public void OnHit(Athlete hitter, Athlete target, NewAttackResult result)
	{
		GameManager gm = GameManager.instance;
		Constants c = Constants.instance;

		// A static field, set before any effect spawns, so it holds this hitter for whatever reads
		// it afterwards.
		HitEffect.hitter = hitter;
		GameObject effectHit = Constants.GetHitEffect(result, hitter.curAttackLevel);
		if (null != effectHit) {
			CreateEffect(effectHit, hitter.GetHitTargetTransform().position);
		}

		// In pub mode a hit on a downed target uses the counter variant of the extra effect, which
		// takes the attack level. Otherwise the extra effect depends only on the result.
		if (GameManager.instance.CheckGameMode(GameModeID.PUB_MODE) && target.down) {
			effectHit = Constants.GetHitEffectExtraCounter(result, hitter.curAttackLevel);
		} else {
			effectHit = Constants.GetHitEffectExtra(result);
		}

		if (null != effectHit) {
			CommonAction.CreateGameObjectAutoAttach(effectHit);
		}

		// A counter hit by a special-event target adds a GUI notice on top of the hit effects.
		if (gm.IsSpecialEventTarget(hitter) && result.counter) {
			effectHit = Constants.instance._EffectInGame._PlayerCounterHit;
			if (null != effectHit) {
				CommonAction.CreateGameObjectAndAttach(effectHit, c.guiCamera);
			}
		}

		string eventName = string.Empty;
		// A downed target plays the down sound instead of the category hit sound, which is named
		// like "BoxerHit" plus the category.
		if (target.down) {
			eventName = "BoxerDown";
		} else {
			eventName = string.Format("BoxerHit{0}", hitter.curAttack.category.ToString());
		}

		SoundManager.instance.PlaySound(eventName);
	}

	public void OnMegaPunchHit(Athlete hitter, Athlete target, NewAttackResult result)
	{
		GameObject effectHit = Constants.GetHitEffect(result, hitter.curAttackLevel);
		if (null != effectHit) {
			CreateEffect(effectHit, hitter.GetHitTargetTransform().position);
		}
	}
}
