/*
 * Named list of purchasable items tagged with one store type.
 */
using System;

[Serializable]
public class PurchaseItems {
	public string name;
	public eStoreType type;
	public PurchaseItemData[] items;
}
