using System.Collections.Generic;
using UnityEngine;

namespace Common.Util
{
	/// <summary>
	/// The game's UI colours and colour helpers.
	/// </summary>
	public static class ColorUtil
	{
		public static readonly Color ColorGreen = FromRgb(96, 214, 40);
		public static readonly Color ColorRed = FromRgb(226, 38, 38);
		public static readonly Color ColorBlue = FromRgb(45, 159, 197);
		public static readonly Color WHITE = Color.white;
		public static readonly Color NGUI_GOLD = FromRgb(236, 210, 31);
		public static readonly Color NGUI_YELLOW = FromRgb(255, 206, 0);

		/// <summary>
		/// A colour from 0-255 channels.
		/// </summary>
		public static Color FromRgb(int r, int g, int b, int a = 255)
		{
			return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
		}

		/// <summary>
		/// The colour as RRGGBB, the form NGUI's [colour] text tags use.
		/// </summary>
		public static string ToHexString(Color color)
		{
			Color32 c = color;
			return string.Format("{0:X2}{1:X2}{2:X2}", c.r, c.g, c.b);
		}

		/// <summary>
		/// Remembers the current colour of each widget that has none remembered yet.
		/// </summary>
		public static void SaveWidgetColors(ref Dictionary<GameObject, Color> saved, List<UIWidget> widgets)
		{
			if (saved == null)
				saved = new Dictionary<GameObject, Color>();
			foreach (UIWidget widget in widgets)
			{
				if (widget != null && !saved.ContainsKey(widget.gameObject))
					saved[widget.gameObject] = widget.color;
			}
		}

		/// <summary>
		/// Gives the widgets their remembered colours when unlocked, else the given colour.
		/// </summary>
		public static void ApplyWidgetColors(Dictionary<GameObject, Color> saved, List<UIWidget> widgets, Color color, bool unlocked)
		{
			if (unlocked)
			{
				RestoreWidgetColors(saved, widgets);
				return;
			}
			foreach (UIWidget widget in widgets)
			{
				if (widget != null)
					widget.color = color;
			}
		}

		/// <summary>
		/// Gives the widgets their remembered colours; widgets with none keep theirs.
		/// </summary>
		public static void RestoreWidgetColors(Dictionary<GameObject, Color> saved, List<UIWidget> widgets)
		{
			Color color;
			foreach (UIWidget widget in widgets)
			{
				if (widget != null && saved.TryGetValue(widget.gameObject, out color))
					widget.color = color;
			}
		}
	}
}
