// Stand-in for the Unity engine's GUI (no rendering/physics/sound): holds the colour; drawing does nothing.
namespace UnityEngine
{
	public sealed class GUI
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawTexture(Rect position, Texture image) { }
	}
}
