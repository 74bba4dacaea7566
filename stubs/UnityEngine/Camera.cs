// Stand-in for the Unity engine's Camera (no rendering/physics/sound): its settings held as values; Render draws nothing (OnPostRender is still sent).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }
		public float depth { get; set; }

		// the first enabled camera on an active object tagged "MainCamera"
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects())
				{
					if (!go.m_Active || go.m_Tag != "MainCamera") continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		// Draws nothing; the scripts on the camera's GameObject get OnPostRender at once, as after a real render.
		public void Render() { gameObject.SendMessage("OnPostRender", SendMessageOptions.DontRequireReceiver); }
	}
}
