/*
 * Reports the icon as shown only when ShopData has new items of the configured _type.
 */
using UnityEngine;

public class NewIconItemType : ShowHideNewIcon
{
    public ShopItemInfo.ItemType _type;

    protected override bool IsShow()
    {
        return ShopData.instance.HasNewItem(_type);
    }
}
