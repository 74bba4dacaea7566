/*
 * Declares three skill enumerations, each ending in a COUNT member whose value equals the number
 * of entries before it.
 */
using System.Net.NetworkInformation;
using BasicSchema;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public enum eActiveSkillType {
	EXTRA_ATTACK	= 0,
	COUNT			= 1,
}

public enum eBasicSkillType {
	FAST_BLOCKING	= 0,
	FEINTING		= 1,
	COUNT			= 2,
}

public enum ePassiveSkillType {
	EARLY_RAGE,
	REGENERATION,
	SPEED_JAB,
	SPEED_HOOK,
	SPEED_UPPERCUT,
	COUNT,
}
