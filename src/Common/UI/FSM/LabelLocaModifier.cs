using Common.Util;

namespace Common.UI.FSM
{
	/// <summary>
	/// Shows a localized text on a label while its state holds; with clearOnRemove, leaving the
	/// state empties the label.
	/// </summary>
	public class LabelLocaModifier : StateModifier
	{
		private readonly string key;

		private readonly UILabel label;

		private readonly bool clearOnRemove;

		public LabelLocaModifier(string key, UILabel label, bool clearOnRemove)
		{
			this.key = key;
			this.label = label;
			this.clearOnRemove = clearOnRemove;
		}

		public void ApplyModifier()
		{
			label.text = LocaUtil.GetText(key);
		}

		public void RemoveModifier()
		{
			if (clearOnRemove)
				label.text = string.Empty;
		}

		public void RefreshModifier()
		{
			ApplyModifier();
		}
	}
}
