using Common.Util;
using Game.Skill;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// The colours of the skill screens: one hue for each skill type, in a light, a middle and a
	/// dark shade.
	/// </summary>
	public static class BuildUITools
	{
		private static Color Hue(SkillType type)
		{
			switch (type)
			{
			case SkillType.ACTIVE:
				return ColorUtil.FromRgb(255, 75, 32);
			case SkillType.PASSIVE:
				return ColorUtil.FromRgb(145, 200, 89);
			default:
				return ColorUtil.FromRgb(60, 161, 225);
			}
		}

		public static Color GetInfoColor(SkillType type)
		{
			return Hue(type);
		}

		public static Color GetLightColor(SkillType type)
		{
			return Color.Lerp(Hue(type), Color.white, 0.5f);
		}

		public static Color GetMiddleColor(SkillType type)
		{
			return Color.Lerp(Hue(type), Color.black, 0.25f);
		}

		public static Color GetDarkColor(SkillType type)
		{
			return Color.Lerp(Hue(type), Color.black, 0.5f);
		}
	}
}
