/*
 * Booster kinds: INVALID is 0, and BoostTypeCount is 3, one past XP.
 */
using PacketInternal;
using BasicSchema;

public enum eBoosterType
{
    INVALID = 0,
	COIN = 1,
	XP = 2,

	BoostTypeCount = 3,
}
