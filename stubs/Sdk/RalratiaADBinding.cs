// Stand-in for the native side of the Ralratia publisher plugin: device ids, ads, local push and store.
// Native answers go to the listener GameObject given to setUnityListerner as SendMessage(method, "args"),
// as the plugin does. Device id: the DEVICE_ID environment variable, else a GUID made once and kept in
// PlayerPrefs. Store: unpaid; a purchase is answered as cancelled, unless a test set
// RalratiaBinding.TestStoreAnswersPaid. Ads, banners and the offer wall open and close at once and give
// no reward. Back in the foreground, the native side tells the listener to go on with the music (BGMContinue).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class RalratiaADBinding
{
	const string DeviceIdKey = "Ralratia/DeviceUUID";

	static GameObject _listener;
	static readonly List<string> _purchaseItems = new List<string>();
	static readonly Dictionary<int, string> _localPushes = new Dictionary<int, string>();

	static void Log(string text)
	{
		Debug.Log("[Ralratia] " + text);
	}

	static void Answer(string method, string arg)
	{
		if (_listener == null)
		{
			Log("no listener for " + method + "(" + arg + ")");
			return;
		}
		_listener.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
	}

	static string Hex(HashAlgorithm hash, int length)
	{
		byte[] digest = hash.ComputeHash(Encoding.UTF8.GetBytes(getUUID()));
		StringBuilder sb = new StringBuilder();
		foreach (byte b in digest)
			sb.Append(b.ToString("x2"));
		return sb.ToString(0, length);
	}

	static RalratiaADBinding()
	{
		Engine.ApplicationPaused += paused => { if (!paused && _listener != null) Answer("BGMContinue", ""); };
	}

	public static void setUnityListerner(GameObject listenerAndroid)
	{
		_listener = listenerAndroid;
	}

	public static string getUUID()
	{
		string id = Environment.GetEnvironmentVariable("DEVICE_ID");
		if (!string.IsNullOrEmpty(id))
			return id;
		id = PlayerPrefs.GetString(DeviceIdKey, string.Empty);
		if (id.Length == 0)
		{
			id = Guid.NewGuid().ToString();
			PlayerPrefs.SetString(DeviceIdKey, id);
			PlayerPrefs.Save();
		}
		return id;
	}

	/// <summary>A 40-hex-digit id derived from the device id.</summary>
	public static string getUDID()
	{
		using (SHA1 sha = SHA1.Create())
			return Hex(sha, 40);
	}

	/// <summary>A 16-hex-digit id derived from the device id.</summary>
	public static string getAndroidID()
	{
		using (SHA256 sha = SHA256.Create())
			return Hex(sha, 16);
	}

	/// <summary>What current devices report to apps instead of the real address.</summary>
	public static string getMacAddress()
	{
		return "02:00:00:00:00:00";
	}

	/// <summary>The device has no phone line.</summary>
	public static string getPhoneNumber()
	{
		return string.Empty;
	}

	public static bool getOfferwallEnabled()
	{
		return true;
	}

	public static void ShowOfferScreen()
	{
		Log("offer wall opened and closed: no reward");
	}

	public static void showOfferButton(bool show)
	{
		Log("offer button " + (show ? "shown" : "hidden"));
	}

	public static void showNewsBanner(bool show, int address)
	{
		Log(show ? "banner " + address + " shown and closed" : "banner " + address + " hidden");
	}

	public static void showRalratiaLive(bool show)
	{
		Log("live icon " + (show ? "shown" : "hidden"));
	}

	public static void showPrivatePolicy()
	{
		Log("privacy policy shown and closed");
	}

	/// <summary>Asks for a publisher gift; there is none.</summary>
	public static void requestRalratiaGift()
	{
		Answer("onGetGiftFailed", "no gift");
	}

	public static void setLocalPushNotification(int id, string title, string gameName, string message, string sound, int sec)
	{
		_localPushes[id] = message;
		Log(string.Format("local push {0} in {1} s: {2} / {3}", id, sec, title, message));
	}

	public static void cancelLocalPushNotification(int id)
	{
		if (_localPushes.Remove(id))
			Log("local push " + id + " cancelled");
	}

	public static void AddPurchaseItem(string itemID)
	{
		if (!_purchaseItems.Contains(itemID))
			_purchaseItems.Add(itemID);
	}

	public static void InitPurchase()
	{
		Log("store ready with " + _purchaseItems.Count + " items");
	}

	/// <summary>Nothing bought is waiting to be consumed.</summary>
	public static void ConsumeItem()
	{
	}

	/// <summary>Opens the store for the item. On Android the answer goes to the listener's
	/// onRequestPurchaseCallback ("1,0" paid, "-1,0" cancelled); on iOS to the iOS listener's
	/// OnPurchasesComplete(identifier) / OnPurchasesError("2", cancelled).</summary>
	public static void PopPurchaseGoogleStore(string identifier)
	{
		bool paid = RalratiaBinding.TestStoreAnswersPaid;
		Log("purchase " + identifier + ": " + (paid ? "paid (test store)" : "cancelled"));
		if (Application.platform == RuntimePlatform.Android)
		{
			Answer("onRequestPurchaseCallback", paid ? "1,0" : "-1,0");
			return;
		}
		GameObject listener = GameObject.Find("RalratiaiOSListener");
		if (listener != null)
			listener.SendMessage(paid ? "OnPurchasesComplete" : "OnPurchasesError", paid ? identifier : "2", SendMessageOptions.DontRequireReceiver);
	}
}
