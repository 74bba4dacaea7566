/*
 * Shows a popup listing the shop items unlocked at the player's current level, then notifies a
 * caller when it closes. Begin stores a target script and method name, opens the popup through the
 * GUI event handler and fills the list. Close empties the list, ends the popup and invokes the
 * stored method with no delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupUnlockedItems : UIPanel {
    protected MonoBehaviour scriptWithMethodToInvoke;
    protected string methodToInvoke;
    protected UIAreaList listItems;

    private void Awake() {
        listItems = GetComponentInChildren<UIAreaList>();
    }

    public void Begin(MonoBehaviour script, string method) {
        scriptWithMethodToInvoke = script;
        methodToInvoke = method;

        GUIEventHandler.instance.BeginPopup(this);

        CreateItems();
    }

    public void Close() {
        if (null != listItems) {
            listItems.ClearList(true);
        }
        
        GUIEventHandler.instance.EndPopup();

        // The callback runs only after EndPopup, and only when a target script was given and the
        // method name is not empty.
        if (null != scriptWithMethodToInvoke && 0 < methodToInvoke.Length) {
            scriptWithMethodToInvoke.Invoke(methodToInvoke, 0.0f);
        }
    }

    public void GotoStore() {
        GUIEventHandler guiEventHandler = GUIEventHandler.instance;
        guiEventHandler.GotoStoreOnResult();
    }

    private void CreateItems() {
        if (null == listItems) { return; }

        listItems.ClearList(true);

        int playerLevel = SaveData.GetLevel();
        List<ShopItemInfo> unlockedItems = ShopData.instance.GetUnlockedItems(playerLevel);

        foreach (ShopItemInfo itemInfo in unlockedItems) {
            GameObject go = itemInfo.GetIconPrefab();
            if (null == go) { continue; }

            UIListItem item = listItems.CreateItem(go);
            item.controlIsEnabled = false;
        }
    }
}
