public class ShopItem
{
	/// <summary>
	/// Overlay icons of a shop item; the values index ShopItemIconPrefab's eight slots.
	/// </summary>
	public enum Icon
	{
		LOCKED = 0,
		GRAYED_OUT,
		CHECKED,
		LEVEL,
		NEW,
		GIFT,
		UPGRADE,
		MAX_UPGRADE,
	}
}
