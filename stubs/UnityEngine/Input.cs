// Stand-in for the Unity engine's Input and Touch (no rendering/physics/sound): touches and key presses injected by Engine.Touches / Engine.Keys for one frame; the first touch stands in for the mouse; no buttons or axes.
namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public sealed class Input
	{
		internal static Touch[] s_Touches = new Touch[0];
		internal static KeyCode[] s_Keys = new KeyCode[0];

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool multiTouchEnabled { get; set; } = true;

		// a phone: the first touch stands in for the mouse, as the engine does on touch devices
		public static Vector3 mousePosition { get { return s_Touches.Length > 0 ? (Vector3)s_Touches[0].position : Vector3.zero; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Touches.Length > 0 && s_Touches[0].phase == TouchPhase.Began; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
		// keys pressed for this frame through Engine.Keys / Engine.PressKey
		public static bool GetKeyDown(KeyCode key) { return System.Array.IndexOf(s_Keys, key) >= 0; }
		public static float GetAxis(string axisName) { return 0f; }
		public static void ResetInputAxes() { s_Touches = new Touch[0]; s_Keys = new KeyCode[0]; }
	}
}
