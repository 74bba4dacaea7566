public class Config
{
	/// <summary>
	/// Costume part slots, in the order ZombieItemSet.ToArray fills them; COUNT sizes that array.
	/// </summary>
	public enum ItemParts
	{
		HEAD,
		HAIR,
		FACE,
		SHIRTS,
		PANTS,
		GLOVES,
		SHOES,
		ACCESORIES,

		COUNT
	}
}
