using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class PurchaseManager : MonoBehaviour {	
	public delegate void PurchaseEventHandler(PurchaseItemData item);	
	public static event PurchaseEventHandler sPurchaseSuccessful;
	public delegate void PurchaseStringEventHandler(string msg);
	public static event PurchaseStringEventHandler sPurchaseFailed;
	public delegate void PurchaseEmptyEventHandler();
	public static event PurchaseEmptyEventHandler sPurchaseCancelled;
	public PurchaseItems[] data;
	
	protected static PurchaseManager _instance = null;
	public static PurchaseManager instance { get { return _instance; } }
	
	protected int _selected = -1;
	protected PurchaseItems curItems;
	protected Dictionary<string, PurchaseItemData> itemsByName = new Dictionary<string, PurchaseItemData>();
	protected Dictionary<string, PurchaseItemData> itemsById = new Dictionary<string, PurchaseItemData>();
	protected Dictionary<PurchaseItemData, int> itemsByIndex = new Dictionary<PurchaseItemData, int> ();
	protected PurchaseItemData purchasingItem;
	protected PurchaseItemData itemToPurchase;
	protected int quantityToPurchase;
	
	public eStoreType storeType { get { return curItems.type; } }
	
	public static bool isTesting;
	void Start () {
		int selectIndex = Setting.instance.GetIntValue ("/setting/store/index");
		Select (selectIndex);
		
		AddEventHandler ();
	}
	
	void Awake () {
		if (null == instance) {
			_instance = this;
			DontDestroyOnLoad(this);
		}
		else {
			Destroy (gameObject);
		}
	}
	
	void AddEventHandler () {
		#if true || UNITY_ANDROID
        if (Application.platform == RuntimePlatform.Android)
        {
			RalratiaADListener.sError += OnGoogleError;
			RalratiaADListener.sItemPurchaseComplete += OnGooglePurchaseComplete;
			RalratiaADListener.sPurchaseCancel += OnGooglePurchaseCancel;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
			RalratiaiOSListener.sPurchaseSuccessful += purchaseSuccessful;
			RalratiaiOSListener.sPurchaseFailed += purchaseFailed;
			RalratiaiOSListener.sPurchaseCancelled += purchaseCancelled;
        }
        #endif
    }

    void RemoveEventHandler () {
		#if true || UNITY_ANDROID
        if (Application.platform == RuntimePlatform.Android)
        {
			RalratiaADListener.sError -= OnGoogleError;
			RalratiaADListener.sItemPurchaseComplete -= OnGooglePurchaseComplete;
			RalratiaADListener.sPurchaseCancel -= OnGooglePurchaseCancel;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
			RalratiaiOSListener.sPurchaseSuccessful -= purchaseSuccessful;
			RalratiaiOSListener.sPurchaseFailed -= purchaseFailed;
			RalratiaiOSListener.sPurchaseCancelled -= purchaseCancelled;
        }
        #endif
    }    

	void OnDisable () {
		RemoveEventHandler ();
	}

	bool GetItemIndex (PurchaseItemData item, out int index) {
		return itemsByIndex.TryGetValue (item, out index);
	}

	void Select (int index) {
		if (data == null || index >= data.Length) {
			return;
		}
		
		itemsByName.Clear ();
		itemsById.Clear ();
		curItems = data [index];
		string bundleID = Constants.bundleID;
		
		foreach (PurchaseItemData item in curItems.items) {
			item.Init (bundleID);
			
			if (!itemsByName.ContainsKey (item.name)) {
				itemsByName.Add (item.name, item);
			}
			if (!itemsById.ContainsKey (item.identifier)) {
				itemsById.Add (item.identifier, item);
			}

			RalratiaHelper.AddPurchaseItem (item.itemSeq, item.identifier);
			itemsByIndex.Add (item, itemsByIndex.Count);
		}
		_selected = index;
		
		
		RalratiaHelper.InitPurchase ();
	}
	
	protected void Purchase () {
		Purchase (itemToPurchase, quantityToPurchase);
		itemToPurchase = null;
	}
	
	protected void Purchase (PurchaseItemData item, int quantity) {
		if (item == null) {
			Debug.Log ("Nothing To Purchase");
			return;
		}

		bool cheat = Application.isEditor || isTesting;
		if (cheat) {
			purchasingItem = item;
			Invoke ("OnPurchaseCheatSuccesful", 1);
			return;
		}

		purchasingItem = item;
		Debug.Log ("Purchase Request : " + item.identifier);
		RalratiaADBinding.PopPurchaseGoogleStore (purchasingItem.identifier);
	}
	
	public void Purchase (string name) {
		Purchase (name, 1, 0);
	}
	
	public void Purchase (string name, int quantity, float delayTime) {
		PurchaseItemData item = null;
		if (!itemsByName.TryGetValue (name, out item)) {
			Debug.Log ("PurchaseManager : Can't find item(" + name + ")");
			return;
		}
		
		if (delayTime > 0) {
			itemToPurchase = item;
			quantityToPurchase = quantity;
			Invoke ("Purchase", delayTime);
			return;
		}
		Purchase (item, quantity);
	}
	
	public PurchaseItemData FindByName (string name) {
		PurchaseItemData result = null;
		
		itemsByName.TryGetValue (name, out result);
		return result;
	}
	
	protected void OnPurchaseCheatSuccesful () {
		OnPurchaseSuccessful (purchasingItem, 1);
	}
	
	protected void OnPurchaseSuccessful (PurchaseItemData item, int quantity) {
		if (item == null) {
			return;
		}
		item.purchaseSuccessful (quantity);
		SaveData.AddEventCount("InAppPurchase", 1);
		
		if (sPurchaseSuccessful != null) {
			sPurchaseSuccessful (item);
		}
	}
	
	public void OnPurchaseCracked () {
		string msg = StringTable.instance.GetItem (StringTable.StringId.Common_PurchaseCracked);
		if (sPurchaseFailed != null) {
			sPurchaseFailed (msg);
		}
	}
	
	protected void OnPurchaseFailed (string msg) {
		if (sPurchaseFailed != null) {
			sPurchaseFailed (msg);
		}
	}
	
	protected void OnPurchaseCancelled () {
		if (sPurchaseCancelled != null) {
			sPurchaseCancelled ();
		}
	}

	PurchaseGameMoney GetDetails (string prefab)
	{
		GameObject src = Resources.Load (prefab) as GameObject;
		return src.GetComponent<PurchaseGameMoney> ();
	}
	
	#region CallBack
	public void purchaseSuccessful (string productIdentifier)
	{
		PurchaseItemData purchask = null;
		if (!itemsById.TryGetValue (productIdentifier, out purchask)) {
			return;
		}
		PurchaseGameMoney details = GetDetails (purchask.prefab);

		if(details == null) {
			Debug.LogError("shit");
		}

		OnPurchaseSuccessful (purchask, 1);
		if (details != null) {
			NetworkGO.instance.ReportPurchaseResult (details.isTalleNor, purchask.identifier, purchask.identifier, purchask.price, details.money);
		}
	}
	
	public void purchaseFailed (string error) {
		string msg = StringTable.instance.GetItem (StringTable.StringId.Shop_InAppPurchase_Fail);
		OnPurchaseFailed (msg);
	}
	
	public void purchaseCancelled (string error) {
		OnPurchaseCancelled ();
	}
	
	//
	//	Android In-App Purchase
	//
	
	public void OnGooglePurchaseComplete (int itemIndex, int subcode) {
		print ("OnGooglePurchaseComplete + " + itemIndex);
		PurchaseItemData item = purchasingItem;
		print (item);
		PurchaseGameMoney details = GetDetails (item.prefab);
		print (details);
		if(details == null) {
			Debug.LogError("shit2");
		}

		OnPurchaseSuccessful (item, 1);
		
		print (NetworkGO.instance);
		if (details != null) {
			NetworkGO.instance.ReportPurchaseResult (details.isTalleNor, item.identifier, item.identifier, item.price, details.money);
		}
	}
	
	public void OnGoogleError (int response_code, int subcode) {
		string msg = StringTable.instance.GetItem (StringTable.StringId.Shop_InAppPurchase_Fail);
		OnPurchaseFailed (msg);

		PurchaseItemData item = itemsByIndex.Where (iap => iap.Value == 3).Select (iap => iap.Key).First();
		PurchaseGameMoney details = GetDetails (item.prefab);
	}
	
	public void OnGooglePurchaseCancel(int code, int subcode) {
		OnPurchaseCancelled ();
	}
	#endregion
}
