/*
 * Lists game modes with explicit codes from 0 to 12, plus INVALID at -1, outside that range.
 */
using PacketInternal;

public enum GameModeID
{
	INVALID				= -1,
	MENU				= 0,
	CAREER				= 1,
	QUICK_MATCH			= 2,
	SHOP				= 3,
	AWARD				= 4,
	REGISTER			= 5,
	ONLINE_MATCH		= 6,
	CAREER_MANAGE		= 7,
	PUB_MODE			= 8,
	GACHA				= 9,
	EVENT_LEAGUE		= 10,
	EVENT_MANAGE		= 11,
	EVENT_AWARD			= 12,
}
