/*
 * Receives single-string callbacks from the native ad and billing layer, splits them on commas,
 * and re-raises them as static events that game code can subscribe to without holding this
 * component. Purchase outcomes from several store paths all land on the same events: success
 * always carries (0,0), cancellation (-1,0), and failure (1, ...). Awake keeps the receiving
 * object alive so callbacks still find it after scene changes.
 */
using UnityEngine;
using System;
using Ralratia;

#pragma warning disable 618
public class RalratiaADListener : MonoBehaviour, IRalratiaADListener
{
	public delegate void EventHandler(int code, int subcode);
	public delegate void ResumeEventHandler();

	public static event EventHandler sError;

	public static event EventHandler sDlgError;

	public static event EventHandler sPurchaseCancel;

	public static event EventHandler sWithdraw;

	public static event EventHandler sItemQueryComplete;

	public static event EventHandler sItemPurchaseComplete;

	public static event ResumeEventHandler sApplicationResume;

	public delegate void StringEventHandler(string arg);
	public static event StringEventHandler CPISuccess;

	// Use this for initialization
	void Awake () {
		// Keeps this GameObject across scene loads; if it were destroyed with a scene, later
		// native callbacks would have no receiver and no event would fire.
		DontDestroyOnLoad (gameObject);
	}

	public void onItemQueryComplete(string arg)
	{
		string[] args = arg.Split(',');
		int evt = Convert.ToInt32(args[0]);
		// The second field is shifted right by 15 bits, so "1,65536" yields evt 1 and checkCode 2;
		// a missing second field or non-numeric text throws before any event fires.
		int checkCode = Convert.ToInt32(args[1]) >> 15;

		if (sItemQueryComplete != null) sItemQueryComplete(evt, checkCode);

		Debug.Log(string.Format("[UNITY] onItemQueryComplete - event : {0}. checkCode : {1}", evt, checkCode));
	}
	
	public void onItemPurchaseComplete(string arg)
	{
		string[] args = arg.Split(',');
		int evt = Convert.ToInt32(args[0]);
		int checkCode = Convert.ToInt32(args[1]) >> 15;

		Debug.Log(string.Format("[UNITY] onItemPurchaseComplete - event : {0}. checkCode : {1}", evt, checkCode));

		// Subscribers always receive (0,0) here; the parsed evt and checkCode only reach the log.
		if (sItemPurchaseComplete != null) sItemPurchaseComplete(0,0);
	}
	
	public void onError(string arg)
	{
		string[] args = arg.Split(',');
		int errorCode = Convert.ToInt32(args[0]);
		int subErrorCode = Convert.ToInt32(args[1]);

		Debug.Log(string.Format("[UNITY] onError - errorCode : {0}. subErrorCode : {1}", args[0], args[1]));
		
		// These two code pairs return early, so neither sWithdraw nor sError is raised for them.
		if((errorCode == 2018 && subErrorCode == 4) || (errorCode == 2020 && subErrorCode == 2))
		return;

		// Code 2003 raises sWithdraw and then still falls through to sError, so a subscriber to
		// both sees two events.
		if(errorCode == 2003 && sWithdraw != null) sWithdraw(errorCode, subErrorCode);
		if (sError != null) sError(1,0);
	}
	
	public void onDlgError(string arg)
	{
		if (sDlgError != null) sDlgError(1, 0);
	}
	
	public void onDlgPurchaseCancel(string arg)
	{
		if (sPurchaseCancel != null) sPurchaseCancel(-1, 0);
	}
	
	public void onLGUQueryComplete(string arg)
	{
		string[] args = arg.Split(',');
		int evt = Convert.ToInt32(args[0]);
		int checkCode = Convert.ToInt32(args[1]) >> 15;
	}
	
	public void onLGUPurchaseComplete(string arg)
	{
		string[] args = arg.Split(',');
		
		if (sItemPurchaseComplete != null) sItemPurchaseComplete(0,0);
	}
	
	public void onLGUPurchaseError(string arg)
	{
		string[] args = arg.Split(',');
		
		if (sError != null) sError(1,0);
	}
	
	public void onLGUPurchaseCancel(string arg)
	{
		Debug.Log("[UNITY] lguIABonDlgPurchaseCancel");

		if (sPurchaseCancel != null) sPurchaseCancel(-1, 0);
	}
	
	public void onPurchaseChange(string arg)
	{
		string[] args = arg.Split(',');
	}
	
	public void onRequestPurchaseCallback(string arg)
	{
		string[] args = arg.Split(',');
		int evt = Convert.ToInt32(args[0]);
		int checkCode = Convert.ToInt32(args[1]) >> 15;

		// Routes on evt: 1 is success, -1 is cancel, and anything else is an error that, unlike
		// onError, forwards the shifted checkCode as the subcode.
		if (evt == 1) {
			if (sItemPurchaseComplete != null) sItemPurchaseComplete(0,0);
		}
		else if(evt == -1) {
			if (sPurchaseCancel != null) sPurchaseCancel(-1, 0);
		}
		else {
			if (sError != null) sError(1, checkCode);
		}		
		Debug.Log(string.Format("[UNITY] onRequestPurchaseCallback - event : {0}. checkCode : {1}", evt, checkCode));
	}
	
	public void OnKTResultPurchase(string arg)
	{
		if (sItemPurchaseComplete != null) sItemPurchaseComplete(0,0);
	}
	
	public void OnKTError(string arg)
	{
		string[] args = arg.Split(',');
		string code = args[0];
		
		// Only the codes I001 and I002 count as a cancel; every other code is reported as a
		// generic error.
		if (code == "I001" || code == "I002") {
			if (sPurchaseCancel != null) sPurchaseCancel(-1, 0);
		}
		else {
			if (sError != null) sError(1, 0);
		}
	}
	
	public void onGetGiftFailed(string arg)
	{
		Debug.Log(string.Format("[UNITY] OnGetGiftFailed - arg : {0}", arg));
	}
	
	public void onGetGift(string arg)
	{
		string[] args = arg.Split('|');
		
		Debug.Log(string.Format("[UNITY] onGetGift - arg : {0}", arg));
		// Subscribers get the full unsplit string, so they must split on '|' themselves.
		if (CPISuccess != null) CPISuccess(arg);
	}
	
	public void RalratiaLiveShowLoadingDialog(string arg)
	{
		Debug.Log(string.Format("[UNITY] RalratiaLiveShowLoadingDialog - arg : {0}", arg));
	}
	
	public void RalratiaLiveHideLoadingDialog(string arg)
	{
		Debug.Log(string.Format("[UNITY] RalratiaLiveHideLoadingDialog - arg : {0}", arg));
	}
	
	public void RalratiaLiveOnEvent(string arg)
	{
		int eventType = Convert.ToInt32(arg);
	}	
	
	public void BGMContinue(string arg)
	{
		Debug.Log("RalratiaADListener.cs - BGMContinue()");
		// sApplicationResume takes no arguments, so arg is not passed on.
		if(sApplicationResume != null) sApplicationResume();
	}
}
