/*
 * Holds the condition for unlocking a boxer, and a sort order for boxer lists. The condition needs
 * a named opponent defeated and every listed shop item bought. It can also render itself as
 * localized text.
 */
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BoxerUnlockCondition
{
    public string defeat;
    public int[] items;

    public bool Check(string name)
    {
        // The name check ignores case and runs first, before any purchase is looked up.
        if (name.Equals(defeat, System.StringComparison.OrdinalIgnoreCase) == false)
            return false;

        foreach (int item in items)
        {
            if (SaveData.IsItemPurchased((int)item) == false)
                return false;
        }

        return true;
    }
	
	public override string ToString() 
	{
		string s = string.Empty;
		
		if (defeat.Length == 0)
			return s;
		
        // Builds the lookup key from the opponent name: spaces and hyphens become underscores and
        // letters go upper case, so "iron fist" becomes UIText_Enemy_IRON_FIST.
        string enemyToken = string.Format("UIText_Enemy_{0}", defeat.Replace(' ', '_').Replace('-', '_').ToUpper());
		string enemy = StringTable.instance.GetItem(enemyToken);

        if (items == null || items.Length == 0)
        {
            string format = StringTable.instance.GetItem(StringTable.StringId.Exhibition_UnlockCondition_Desc);
            s = string.Format(format, enemy);
        }
        else
        {
            string format = StringTable.instance.GetItem(StringTable.StringId.Exhibition_UnlockCondition_ItemDesc);
            s = string.Format(format, enemy);

            ShopData shopData = ShopData.instance;
            if (null != shopData)
            {
                // Each item the shop knows adds its reference name plus a trailing space; unknown
                // items are skipped.
                foreach (int item in items)
                {
                    ShopItemInfo info = shopData.GetItemInfo(item);
                    if (null != info)
                        s += string.Format("{0} ", info.referenceName);
                }
            }
        }
		
		return s;
	}
}

public class BoxerDataComparer : IComparer<BoxerData>
{
  /// <summary>
  /// Built-in boxers sort before custom ones. Custom boxers sort by name, ignoring case; built-in
  /// boxers sort by ascending ranking point.
  /// </summary>
  public int Compare(BoxerData a, BoxerData b)
  {
	  if (a.custom && (false == b.custom)) return 1;
	  if ((false == a.custom) && b.custom) return -1;
	  if (a.custom && b.custom)
	  {
		  CaseInsensitiveComparer comparer = new CaseInsensitiveComparer();
      return comparer.Compare(a.name, b.name);
    }
	  if (a.rankingPoint > b.rankingPoint) return 1;
	  if (a.rankingPoint < b.rankingPoint) return -1;
	  return 0;
  }
}
