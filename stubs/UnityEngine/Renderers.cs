// Stand-in for the Unity engine's Renderer family, MeshFilter, Collider family, TextMesh and GUIText (no rendering/physics/sound): the values scripts set and read.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_Material;

		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }

		// as in the engine, the renderer's own copy of its shared material
		public Material material
		{
			get { if (m_Material == null) m_Material = new Material(sharedMaterial); return m_Material; }
			set { m_Material = value; }
		}

		// nothing is drawn: visible while enabled on an active object
		public bool isVisible { get { return enabled && gameObject.active; } }
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;

		public Mesh sharedMesh { get; set; }
		public Mesh mesh { get { if (m_Mesh == null) m_Mesh = sharedMesh ?? new Mesh(); return m_Mesh; } set { m_Mesh = value; } }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text { get; set; } = "";
	}
}
