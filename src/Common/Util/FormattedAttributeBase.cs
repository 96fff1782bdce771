using Common.Item;

namespace Common.Util
{
	/// <summary>
	/// One line of a hero's or an item's attributes as the dialogs show it: the attribute's name
	/// (a localization key, which also names its icon), its value and the value's display text,
	/// its place in the list, and the effect it was made from, if any.
	/// </summary>
	public class FormattedAttributeBase
	{
		public string Name;

		public float Value;

		public string DisplayText = string.Empty;

		public int SortOrder;

		public bool IsEffect;

		public ItemEffect Effect;

		public string GetFormattedValue()
		{
			return DisplayText;
		}

		/// <summary>
		/// The value with its sign, a gain shown with a plus.
		/// </summary>
		public string GetStringWithSignChar()
		{
			return (Value > 0f && !DisplayText.StartsWith("+") ? "+" : string.Empty) + DisplayText;
		}

		public string GetShortLabel()
		{
			return LocaUtil.GetText(Name);
		}

		/// <summary>
		/// An effect's full name; other attributes have only their name.
		/// </summary>
		public string GetLongLabel()
		{
			return IsEffect && Effect != null ? AttributeUtil.GetItemEffectName(Effect.type) : GetShortLabel();
		}

		public string GetDescription()
		{
			return LocaUtil.GetText(Name + LocaUtil.DescSuffix);
		}

		public string GetIconKey()
		{
			return Name;
		}

		/// <summary>
		/// The label and the value in one line, with the long label when asked.
		/// </summary>
		public string GetFormattedText(bool longLabel)
		{
			return (longLabel ? GetLongLabel() : GetShortLabel()) + " " + GetFormattedValue();
		}
	}
}
