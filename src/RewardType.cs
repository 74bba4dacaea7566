/// <summary>
/// 報酬種別
/// </summary>
internal enum RewardType
{
	/// <summary>
	/// 報酬なし
	/// </summary>
	NON,

	/// <summary>
	/// ゴールド
	/// </summary>
	GOLD,

	/// <summary>
	/// つよさポイント
	/// </summary>
	STAR,

	/// <summary>
	/// アイテム
	/// </summary>
	ITEM
}
