/*
 * Button shown only while the string table's current language is en_US.
 */
using UnityEngine;

public class UIPolicyButton : UIDefaultButton
{
	bool dirty = false;
	
	private void	Start()
	{
		base.Start();
		try
        {
			// Any exception here, such as one caused by a missing string table, is swallowed and
			// the visibility is left unchanged.
			CommonAction.Show(transform, StringTable.instance.curLangId == StringTable.LangId.en_US);
		}
        catch (System.Exception) { }
	}
}
