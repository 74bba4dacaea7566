// Stand-in for the EZ GUI-style UI kit's SpriteText: a text label; holds its text, color and hidden flag, nothing is drawn.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	protected bool m_hidden;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void Hide(bool hide)
	{
		m_hidden = hide;
	}

	public bool IsHidden()
	{
		return m_hidden;
	}
}
