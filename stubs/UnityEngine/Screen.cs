// Stand-in for the Unity engine's Screen and Resolution (no rendering/physics/sound): a fixed 960x640 landscape phone screen.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public sealed class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static Resolution currentResolution { get { return new Resolution { width = 960, height = 640, refreshRate = 60 }; } }
		public static int sleepTimeout { get; set; } = -2;
	}
}
