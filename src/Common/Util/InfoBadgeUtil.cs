using Common.UI.Dialogs;
using UnityEngine;

namespace Common.Util
{
	/// <summary>
	/// The look of an InfoBadge per state: info blue, attention red, record gold; None keeps white.
	/// </summary>
	public static class InfoBadgeUtil
	{
		public static Color GetBGColorByType(InfoBadge.State state)
		{
			switch (state)
			{
				case InfoBadge.State.Info:
					return ColorUtil.ColorBlue;
				case InfoBadge.State.Attention:
					return ColorUtil.ColorRed;
				case InfoBadge.State.Record:
					return ColorUtil.NGUI_GOLD;
			}
			return Color.white;
		}

		public static Color GetOverlayColorByType(InfoBadge.State state)
		{
			return Color.white;
		}

		public static Color GetNotificationIconColorByType(InfoBadge.State state)
		{
			return Color.white;
		}

		/// <summary>
		/// The icon sprite is named after the state, e.g. "badge_icon_attention".
		/// </summary>
		public static string GetNotificationIconNameByType(InfoBadge.State state)
		{
			return "badge_icon_" + state.ToString().ToLowerInvariant();
		}
	}
}
