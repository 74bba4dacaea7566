/*
 * Shows the saved coin count as text and registers itself as GUIEventHandler's current money
 * display when that handler exists.
 */
using UnityEngine;

public class GameMoneyTextMesh : TextMeshUpdater
{
 	protected override string GetMeshTextString()
	{
 		// The three format sections give grouped positives, grouped negatives with a minus sign,
 		// and a literal 0, since "#,#" alone renders zero as empty; 1234567 becomes "1,234,567".
 		return SaveData.GetCoin().ToString("#,#;-#,#;0");
 	}

	protected override void	SetCurrentUpdater()
	{
		if (null != GUIEventHandler.instance)
		{
		GUIEventHandler.instance.curGameMoneyText = this;
		}
	}
}
