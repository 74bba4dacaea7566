using System;
using UnityEngine;

[Serializable]
public class RankingUI
{
	public UIRankingPanel _panel;
	/// <summary>
	/// The bar that highlights the player's row; UIRankingPanel moves it onto that row.
	/// </summary>
	public Transform _myStatsBar;

	public UIRankingPanel panel { get{ return _panel; } }
	public Transform myStatsBar { get{ return _myStatsBar; } }
}
