/// <summary>
/// Sets this button to call PopupBuyCoins on the GUI event handler.
/// </summary>
public class UIPurchaseCoinButton : UIButton {
	protected override void Start () {
        base.Start();

        scriptWithMethodToInvoke = GUIEventHandler.instance;
        methodToInvoke = "PopupBuyCoins";
    }
}
