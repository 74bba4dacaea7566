// Stand-in for the EZ GUI-style UI kit's UVAnimation: one named animation of a PackedSprite (no frames are drawn).
[System.Serializable]
public class UVAnimation
{
	public string name = "";
}
