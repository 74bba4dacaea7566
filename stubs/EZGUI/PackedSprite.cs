// Stand-in for the EZ GUI-style UI kit's PackedSprite: a sprite with named animations; playing one only records its
// name, nothing is drawn.
public class PackedSprite : SpriteRoot
{
	public UVAnimation[] animations = new UVAnimation[0];
	public int defaultAnim;

	protected string m_playingName = "";

	// Read by the start to show what the sprite displays.
	public string playingName
	{
		get { return m_playingName; }
	}

	public void PlayAnim(int index)
	{
		m_playingName = (index >= 0 && index < animations.Length && null != animations[index]) ? animations[index].name : "";
	}

	// An animation the sprite does not list is still recorded by name (the scene's art is missing).
	public void PlayAnim(string name)
	{
		m_playingName = name;
	}

	// Nothing is drawn, so there is nothing to stop; the last name played stays recorded.
	public void StopAnim()
	{
	}
}
