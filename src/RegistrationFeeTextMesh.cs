/*
 * Supplies the registration fee text, using 500 when no Constants instance exists.
 */
using UnityEngine;

public class RegistrationFeeTextMesh : TextMeshUpdater
{
	public string _LeagueName;
	
	protected override string GetMeshTextString()
	{
		int fee = 500;
		if( null != Constants.instance )fee = Constants.instance.registrationFee;
		return GameEventHandler.GetRegistrationFeeString( fee );
	}
}
