/*
 * Purchase handler that adds or removes an in-game currency amount in saved data, choosing one of
 * two balances by _tallenor, and formats that amount for store text.
 */
using UnityEngine;

public class PurchaseGameMoney : PurchaseBase {
	public bool _tallenor;
	public int _money;

	public bool isTalleNor { get { return _tallenor; } }
	public int money { get { return _money; } }

	public override void purchaseSuccessful (int quantity)
	{
		int moneyValue = SaveData.GetMoney(isTalleNor);
		// The change is unit money times quantity, so money 500 and quantity 3 adds 1500; the
		// balance is then saved.
		moneyValue += money * quantity;
		SaveData.SetMoney(isTalleNor, moneyValue);

		PlayerPrefsX.instance.Save ();
	}
	
	public override void purchaseWithdraw (int quantity)
	{
		int moneyValue = SaveData.GetMoney(isTalleNor);
		moneyValue -= money * quantity;
		SaveData.SetMoney(isTalleNor, moneyValue);

		PlayerPrefsX.instance.Save ();
	}

	public override string desc { 
		get {
			return money.ToString("#,#");	
		}
	}

	public override string displayName { 
		get { 
			StringTable.StringId id = isTalleNor ? StringTable.StringId.Common_GameCashName : StringTable.StringId.Common_GameMoneyName;
			return string.Format ("{0} {1}", StringTable.instance.GetItem (id), money.ToString ("#,#"));
		}
	}
}
