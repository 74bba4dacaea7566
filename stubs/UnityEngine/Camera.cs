// Stand-in for the Unity engine's Camera (no rendering/physics/sound): projection as plain math over the 960x640 screen; Render draws nothing (OnPostRender is still sent).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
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

		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		// Draws nothing; the scripts on the camera's GameObject get OnPostRender at once, as after a real render.
		public void Render() { gameObject.SendMessage("OnPostRender", SendMessageOptions.DontRequireReceiver); }

		// half the view height at distance 1 (perspective) or the fixed half height (orthographic)
		float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : distance * Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		// position.z is the distance in front of the camera
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z), w = h * pixelWidth / pixelHeight;
			Vector3 local = new Vector3((position.x / pixelWidth * 2f - 1f) * w, (position.y / pixelHeight * 2f - 1f) * h, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(local.z), w = h * pixelWidth / pixelHeight;
			if (h == 0f) return new Vector3(pixelWidth * 0.5f, pixelHeight * 0.5f, local.z);
			return new Vector3((local.x / w + 1f) * 0.5f * pixelWidth, (local.y / h + 1f) * 0.5f * pixelHeight, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(near, far - near);
		}
	}
}
