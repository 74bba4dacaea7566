using System;
using UnityEngine;

[Serializable]
public class StatInfoUI
{
	/// <summary>
	/// One label per stat, indexed by StatUpgradeInfo.Type; a null label is skipped.
	/// </summary>
	public SpriteText[] _values;

	public void SetUpgrades(StatUpgradeInfo upgrades)
	{
		if(null == _values || null == upgrades)
			return;

		for(int i = 0; i < _values.Length; ++i)
		{
			if(null != _values[i])
				_values[i].Text = upgrades.GetValue((StatUpgradeInfo.Type)i).ToString();
		}
	}
}
