// Stand-in for Unity's rendering components and settings (Unity engine): renderers, meshes, text meshes, lights and render settings keep what is set on them; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] slots = new Material[0];

		// The materials this renderer made for itself (readonly: a copy of the renderer starts
		// with none, as in Unity, where a clone makes its own instance on first access).
		readonly HashSet<Material> instances = new HashSet<Material>();

		/// <summary>The world-aligned box around the mesh, or a point at the object with none.</summary>
		public Bounds bounds
		{
			get
			{
				if (owner == null)
				{
					return new Bounds();
				}
				Mesh mesh = DrawnMesh();
				return mesh == null ? new Bounds(transform.position, Vector3.zero) : Collider.LocalBoxToWorld(transform, mesh.bounds.center, mesh.bounds.size);
			}
		}

		internal virtual Mesh DrawnMesh()
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			return filter == null ? null : filter.sharedMesh;
		}

		public Material sharedMaterial
		{
			get { return slots.Length == 0 ? null : slots[0]; }
			set
			{
				if (slots.Length == 0)
				{
					slots = new Material[1];
				}
				else
				{
					slots = (Material[])slots.Clone();
				}
				slots[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])slots.Clone(); }
			set { slots = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		/// <summary>This renderer's own copy of its first material, made on first access.</summary>
		public Material material
		{
			get
			{
				if (slots.Length == 0)
				{
					slots = new Material[1];
				}
				slots[0] = Instance(slots[0]);
				return slots[0];
			}
			set
			{
				sharedMaterial = value;
				if (value != null)
				{
					instances.Add(value);
				}
			}
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < slots.Length; i++)
				{
					slots[i] = Instance(slots[i]);
				}
				return (Material[])slots.Clone();
			}
			set
			{
				sharedMaterials = value;
				foreach (Material m in slots.Where(m => m != null))
				{
					instances.Add(m);
				}
			}
		}

		Material Instance(Material shared)
		{
			if (shared != null && instances.Contains(shared))
			{
				return shared;
			}
			Material copy = shared == null ? new Material { name = "Default-Material" } : new Material(shared);
			copy.name = (shared == null ? "Default-Material" : shared.name) + " (Instance)";
			instances.Add(copy);
			return copy;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;

		internal override Mesh DrawnMesh()
		{
			return sharedMesh;
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	/// <summary>As in Unity, the arrays are copied in and out: an edited array must be set back.</summary>
	public class Mesh : Object
	{
		Vector3[] vertexArray = new Vector3[0];

		Vector2[] uvArray = new Vector2[0];

		int[] triangleArray = new int[0];

		public Bounds bounds;

		public Mesh()
		{
		}

		public Vector3[] vertices
		{
			get { return (Vector3[])vertexArray.Clone(); }
			set { vertexArray = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])uvArray.Clone(); }
			set { uvArray = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
		}

		public int[] triangles
		{
			get { return (int[])triangleArray.Clone(); }
			set { triangleArray = value == null ? new int[0] : (int[])value.Clone(); }
		}

		public void RecalculateBounds()
		{
			if (vertexArray.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(vertexArray[0], Vector3.zero);
			foreach (Vector3 v in vertexArray)
			{
				b.Encapsulate(v);
			}
			bounds = b;
		}
	}

	public class MeshFilter : Component
	{
		Mesh shared;

		readonly HashSet<Mesh> instances = new HashSet<Mesh>();

		public Mesh sharedMesh
		{
			get { return shared; }
			set { shared = value; }
		}

		/// <summary>This filter's own copy of its mesh, made on first access.</summary>
		public Mesh mesh
		{
			get
			{
				if (shared != null && instances.Contains(shared))
				{
					return shared;
				}
				Mesh copy = shared == null ? new Mesh() : (Mesh)Object.Instantiate(shared);
				copy.name = (shared == null ? "" : shared.name) + " Instance";
				instances.Add(copy);
				shared = copy;
				return copy;
			}
			set
			{
				shared = value;
				if (value != null)
				{
					instances.Add(value);
				}
			}
		}
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter
	}

	public enum FontStyle
	{
		Normal,
		Bold
	}

	public class Font : Object
	{
		public Font()
		{
		}

		/// <summary>Nothing is rendered, so there is no glyph texture to fill.</summary>
		public void RequestCharactersInTexture(string characters)
		{
		}
	}

	public class TextMesh : Component
	{
		public string text = "";

		public Color color = Color.white;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;

		public float intensity = 1f;

		public float range = 10f;

		public float spotAngle = 30f;

		public int cullingMask = -1;
	}

	public enum FogMode
	{
		ExponentialSquared = 3
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }

		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;

		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);

		public static float fogDensity { get; set; } = 0.01f;

		public static float fogStartDistance { get; set; }

		public static float fogEndDistance { get; set; } = 300f;

		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public static class StaticBatchingUtility
	{
		public static void Combine(GameObject staticBatchRoot)
		{
		}
	}

	public static class GL
	{
		public static void SetRevertBackfacing(bool revertBackFaces)
		{
		}
	}
}
