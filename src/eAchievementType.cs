/*
 * Enumerates achievement kinds, numbered consecutively from 0 for HitCount to 13 for
 * CompleteGrade, each with an explicit value.
 */
using PacketInternal;
using CareerPacket;

public enum eAchievementType
{
	HitCount			= 0,
	KoWinCount			= 1,
	KoWinRoundCount		= 2,
	PerfectWinCount		= 3,
	TkoWinCount			= 4,
	LoseCount			= 5,
	LeagueCount			= 6,
	LeagueWinCount		= 7,
	CureCount			= 8,
	RegisterBoxerCount	= 9,
	PurchaseItems		= 10,
	GraveyardScore		= 11,
	Defeat				= 12,
	CompleteGrade		= 13,
}
