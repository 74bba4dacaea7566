/// <summary>
/// Three lock states, implicitly numbered LOCKED 0, NEW 1, UNLOCKED 2.
/// </summary>
public enum eLockState
{
	LOCKED = 0,
	NEW,
	UNLOCKED,
}
