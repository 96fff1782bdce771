/*
 * Stores float multipliers by string key and applies them to base values. A key that has not been
 * set counts as a multiplier of 1, so values pass through unchanged.
 */
using System;
using System.Collections.Generic;

namespace Common.GlobalModifier
{
	public class GlobalModifiers
	{
		public static string ModifierKeyOne;

		public static string ModifierKeyTwo;

		public static string ModifierKeyThree;

		public static string ModifierKeyFour;

		public static string ModifierKeyFive;

		public static string ModifierKeySix;

		private Dictionary<string, float> modifiers = new Dictionary<string, float>();

		public float GetModifier(string key, float defaultValue = 1f)
		{
			float result;
			if (this.modifiers.ContainsKey(key))
			{
				result = this.modifiers[key];
			}
			else
			{
				result = defaultValue;
			}
			return result;
		}

		public void SetModifier(string key, float value)
		{
			// Setting an existing key overwrites its value instead of throwing.
			this.modifiers[key] = value;
		}

		public int GetRoundedModifiedValue(string key, int baseValue)
		{
			float num = this.GetModifier(key, 1f);
			decimal d = (decimal)num;
			// Multiplying in decimal and rounding halves away from zero means base 5 with modifier
			// 1.3 gives 6.5, which rounds to 7 rather than to the even 6. Results outside the int
			// range make Convert.ToInt32 throw.
			return Convert.ToInt32(Math.Round((decimal)baseValue * d, MidpointRounding.AwayFromZero));
		}

		public float ApplyModifier(string key, float baseValue)
		{
			return baseValue * this.GetModifier(key, 1f);
		}
	}
}
