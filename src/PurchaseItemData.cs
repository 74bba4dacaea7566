/*
 * Serialized store entry whose behaviour comes from a PurchaseBase component on a prefab loaded
 * from Resources in Init. Text falls back to that handler, and purchase events are forwarded to
 * it, so Init must run first.
 */
using System;
using UnityEngine;

[Serializable]
public class PurchaseItemData {
	public string _name;
	public string _desc;
	public string _identifier;
	public string _itemSeq;
	public float _price;
	public float _discountRate;
	public string _prefab;

	protected string productIdentifier;
	protected PurchaseBase eventHandler;

	public string name { get { return _name; } }
	public string desc { 
		get { 
			// A null or empty _desc defers to the handler's text, which needs Init to have found a
			// handler.
			if(string.IsNullOrEmpty (_desc)) {
				return eventHandler.desc;	
			}
			return _desc;	
		}
	}
	public string displayName { 
		get { 
			return eventHandler.displayName;	
		} 
	}
	public string identifier { get { return productIdentifier; } }
	public string prefab { get { return _prefab; } }
	public float price { get { return _price; } }
	public float discountRate { get { return _discountRate; } }
	public int itemSeq { 
		get {
			return 0;
		}
	}

	public string discountText {
		get {
			return GameEventHandler.GetItemDiscountString (_discountRate);
		}
	}

	public void Init (string bundleID) {
		GameObject prefabResource = Resources.Load (prefab, typeof(GameObject)) as GameObject;
		if (null != prefabResource) {
			eventHandler = prefabResource.GetComponent<PurchaseBase> ();
		}
		productIdentifier = _identifier;
	}

	public void purchaseSuccessful (int quantity)
	{
		// With no handler, which happens when the prefab failed to load or lacks one, the event is
		// dropped.
		if (null == eventHandler) {
			return;
		}
		eventHandler.purchaseSuccessful (quantity);
	}

	public void purchaseWithdraw (int quantity)
	{
		if (null == eventHandler) {
			return;
		}
		eventHandler.purchaseWithdraw (quantity);
	}
}
