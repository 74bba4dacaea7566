/*
 * Fills the text meshes with the training point string built from saved upgrade info and the total
 * limit, and registers itself with the GUI handler.
 */
using UnityEngine;

public class TrainingPointTextMesh : TextMeshUpdater
{
	protected override string GetMeshTextString()
	{
		StatUpgradeInfo		info = SaveData.GetUpgrade();
		int					max = Constants.instance._trainLimitTotal;
		
		return GameEventHandler.GetTrainingPointString(info, max);
	}
	
	protected override void SetCurrentUpdater()
	{
		if( null != GUIEventHandler.instance )
		{
			GUIEventHandler.instance.curTrainingPoint = this;
		}	
	}
}
