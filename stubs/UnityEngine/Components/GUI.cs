// Stand-in for Unity's immediate-mode GUI styles and gizmos (Unity engine): styles keep what is set on them; nothing is drawn.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;

		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public string name = "";

		public GUIStyleState normal = new GUIStyleState();

		public Font font;

		public int fontSize;

		public FontStyle fontStyle;

		public TextAnchor alignment;

		/// <summary>A style named after the string, as Unity looks styles up in the current skin.</summary>
		public static implicit operator GUIStyle(string str)
		{
			return new GUIStyle { name = str ?? "" };
		}
	}

	public sealed class GUILayoutOption
	{
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}
}
