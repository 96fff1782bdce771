// Stand-in for Unity's asset types (Unity engine): plain objects that keep what is set on them;
// nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }

		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			pixels[y * width + x] = color;
		}

		public void Apply()
		{
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here; Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}

		static readonly System.Collections.Generic.Dictionary<int, string> propertyNames = new System.Collections.Generic.Dictionary<int, string>();

		public static int PropertyToID(string name)
		{
			propertyNames[name.GetHashCode()] = name;
			return name.GetHashCode();
		}

		internal static string PropertyName(int nameID)
		{
			return propertyNames[nameID];
		}

		public static int globalMaximumLOD { get; set; } = int.MaxValue;

		public static void WarmupAllShaders()
		{
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Shader shader;

		public int renderQueue;

		public Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			name = source.name;
			foreach (KeyValuePair<string, object> p in source.properties)
			{
				properties[p.Key] = p.Value;
			}
		}

		T Get<T>(string name, T fallback)
		{
			object v;
			return properties.TryGetValue(name, out v) && v is T t ? t : fallback;
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return Get("_MainTex_ST_Offset", Vector2.zero); }
			set { properties["_MainTex_ST_Offset"] = value; }
		}

		public Vector2 mainTextureScale
		{
			get { return Get("_MainTex_ST_Scale", Vector2.one); }
			set { properties["_MainTex_ST_Scale"] = value; }
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			foreach (KeyValuePair<string, object> p in mat.properties)
			{
				properties[p.Key] = p.Value;
			}
		}

		/// <summary>
		/// True only for properties set on this material; in Unity the answer depends on what the
		/// shader declares.
		/// </summary>
		public bool HasProperty(string name)
		{
			return properties.ContainsKey(name);
		}

		public Color GetColor(string name)
		{
			return Get(name, Color.white);
		}

		public void SetColor(string name, Color value)
		{
			properties[name] = value;
		}

		public void SetFloat(string name, float value)
		{
			properties[name] = value;
		}

		public void SetFloat(int nameID, float value)
		{
			SetFloat(Shader.PropertyName(nameID), value);
		}
	}
}
