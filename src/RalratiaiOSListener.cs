/*
 * Turns native iOS purchase callbacks into static string events: success passes the item id, and
 * errors go to either the failed or the cancelled event by numeric code. Start keeps the object
 * alive across scene loads.
 */
using UnityEngine;
using System;
using System.Timers;
using Ralratia;

public class RalratiaiOSListener: MonoBehaviour 
{	
	// ---------------------------Purchases----------------------------
	public delegate void PurchaseStringEventHandler(string msg);
	
	public static event PurchaseStringEventHandler sPurchaseSuccessful;
	public static event PurchaseStringEventHandler sPurchaseFailed;
	public static event PurchaseStringEventHandler sPurchaseCancelled;
	public delegate void ProfileState(eProfileState state);
	/// <summary>
	/// A public delegate field rather than an event, so any code can overwrite or invoke it
	/// directly.
	/// </summary>
	public static ProfileState onStateChange;
	// ----------------------------------------------------------------	
	
	// Use this for initialization
	void Start () 
	{
		DontDestroyOnLoad (gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{					
	}			

	// ---------------------------Purchases----------------------------
	public void OnPurchasesComplete(string strItemID)
	{
		Debug.Log("[Unity3D] Jordan - Call OnPurchasesComplete() strItemID=" + strItemID);
		
		if (sPurchaseSuccessful != null) 
		{
			sPurchaseSuccessful(strItemID);
		}
	}
	
	public void OnPurchasesError(string strError)
	{
		PurchaseStringEventHandler handler = sPurchaseFailed;
		// Non-numeric text makes Int32.Parse throw, so no event fires; code 2 goes to
		// sPurchaseCancelled, any other to sPurchaseFailed, both with the original string.
		int nError = Int32.Parse(strError);
		
		if(nError==2)//cancelled
		{
			handler = sPurchaseCancelled;
		}
		
		if (handler != null) 
		{
			handler(strError);
		}
	}
	//----------------------------------------------------------------	
}
