// Stand-in for the EZ GUI-style UI kit's PackedSprite: a sprite with named animations; playing one only records which
// (index and name), nothing is drawn.
public class PackedSprite : SpriteRoot
{
	public UVAnimation[] animations = new UVAnimation[0];
	public int defaultAnim;

	protected int m_playingIndex = -1;
	protected string m_playingName = "";
	protected bool m_animating;

	// Read by the start to show what the sprite displays.
	public int playingIndex
	{
		get { return m_playingIndex; }
	}

	public string playingName
	{
		get { return m_playingName; }
	}

	public void PlayAnim(int index)
	{
		m_playingIndex = index;
		m_playingName = (index >= 0 && index < animations.Length && null != animations[index]) ? animations[index].name : "";
		m_animating = true;
	}

	// An animation the sprite does not list is still recorded by name (the scene's art is missing).
	public void PlayAnim(string name)
	{
		m_playingIndex = -1;
		for (int i = 0; i < animations.Length; i++)
		{
			if (null != animations[i] && animations[i].name == name)
				m_playingIndex = i;
		}
		m_playingName = name;
		m_animating = true;
	}

	public void StopAnim()
	{
		m_animating = false;
	}

	public bool IsAnimating()
	{
		return m_animating;
	}
}
