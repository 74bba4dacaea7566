using UnityEngine;

/// <summary>
/// One row of the graves ranking list: rank, name and score labels, found by name as RankingItems
/// does.
/// </summary>
public class RankListItem : UIListItem
{
	public void SetItemData(RankingScore s, bool halfTransparent)
	{
		data = s;

		RankingItems items = new RankingItems(gameObject);
		if(null != items.rank) items.rank.Text = s.rankText;
		if(null != items.name) items.name.Text = s.name;
		if(null != items.score) items.score.Text = s.scoreText;

		Color color = new Color(1.0f, 1.0f, 1.0f, halfTransparent ? 0.5f : 1.0f);
		foreach(SpriteText text in GetComponentsInChildren<SpriteText>())
			text.SetColor(color);
	}
}
