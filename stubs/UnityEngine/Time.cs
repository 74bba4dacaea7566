// Stand-in for the Unity engine's Time (no rendering/physics/sound): frame time advanced by Engine.Frame in fixed steps.
namespace UnityEngine
{
	public sealed class Time
	{
		static float s_TimeScale = 1f;

		public static float time { get { return (float)Engine.s_Time; } }
		public static float deltaTime { get { return Engine.s_DeltaTime; } }
		// unscaled game-loop time: the stand-in runs frames as fast as it can, so wall-clock time would mean nothing
		public static float realtimeSinceStartup { get { return (float)Engine.s_RealTime; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }
		public static int renderedFrameCount { get { return Engine.s_Frame; } }
	}
}
