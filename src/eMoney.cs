/// <summary>
/// Two currency kinds with explicit codes: STAR is 0, GOLD 1.
/// </summary>
public enum eMoney
{
	STAR	= 0,
	GOLD	= 1,
}
