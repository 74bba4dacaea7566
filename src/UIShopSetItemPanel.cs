/*
 * Shop item panel subtype that adds nothing to UIShopItemPanel's behaviour.
 */
using UnityEngine;

public class UIShopSetItemPanel : UIShopItemPanel
{	
}
