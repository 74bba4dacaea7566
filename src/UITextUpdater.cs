using UnityEngine;

/// <summary>
/// Shows one of the player's saved values in the SpriteTexts of its object, like TextMeshUpdater
/// does for TextMesh. Refreshed when enabled and when a panel sends it Refresh or a purchase
/// message.
/// </summary>
public class UITextUpdater : MonoBehaviour
{
	public enum eValue
	{
		LEVEL,
		COIN,
		CASH,
	}

	public eValue _value = eValue.LEVEL;
	/// <summary>
	/// {0} is the value, with thousands separators.
	/// </summary>
	public string _format = "{0}";

	void OnEnable()
	{
		Refresh();
	}

	public void Refresh()
	{
		int value = 0;
		switch( _value )
		{
		case eValue.LEVEL:	value = SaveData.GetLevel(); break;
		case eValue.COIN:	value = SaveData.GetCoin(); break;
		case eValue.CASH:	value = SaveData.GetTallenor(); break;
		}

		string text = string.Format( _format, value.ToString("#,#;-#,#;0") );
		foreach( SpriteText st in GetComponentsInChildren<SpriteText>(true) )
			st.Text = text;
	}

	void OnPurchaseSuccess()
	{
		Refresh();
	}

	void OnTrainingSuccess()
	{
		Refresh();
	}
}
