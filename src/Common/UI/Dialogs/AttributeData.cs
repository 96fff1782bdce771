/*
 * Shows one formatted attribute in a key label, value label and icon, and can briefly show another
 * attribute's value colored against it. SetData stores the attribute and refreshes the labels.
 * SetComparisonData replaces only the value label. Every refresh, and every enable or disable,
 * restores white text and the stored attribute's own value.
 */
using Common.Util;
using Common.Info;
using UnityEngine;

namespace Common.UI.Dialogs
{
	public class AttributeData : MonoBehaviour, IInfo
	{
		protected FormattedAttributeBase attribute;

		public UILabel keyLabel;
		public UILabel valueLabel;
		public UISprite icon;
		public bool useShortName = true;

		private string localText;
		private string localTooltip;

		private void Start()
		{
			UpdateLabels();
		}

		public virtual void SetData(FormattedAttributeBase att)
		{
			attribute = att;

			UpdateLabels();
		}

		public void SetComparisonData(FormattedAttributeBase att)
		{
			if (attribute != null && att != null)
			{
				if (valueLabel != null)
				{
					if (att.Name == attribute.Name)
					{
						// Only a strictly greater value is green; an equal value, e.g. 10 against
						// 10, shows red.
						valueLabel.color = att.Value > attribute.Value ? ColorUtil.ColorGreen : ColorUtil.ColorRed;
						valueLabel.text = att.GetFormattedValue();
						return;
					}
				}
			}

			// A null on either side, a missing label or a different attribute name falls back to
			// the stored value in white.
			UpdateValueLabel();
		}

		protected virtual void UpdateLabels()
		{
			ClearComparison(true);

			if (attribute != null)
			{
				if (keyLabel != null)
					keyLabel.text = (useShortName ? attribute.GetShortLabel() : attribute.GetLongLabel());

				UpdateValueLabel();

				if (icon != null)
					icon.spriteName = attribute.GetIconKey();
			}
		}

		protected virtual void UpdateValueLabel()
		{
			if (valueLabel != null)
			{
				// Passing false stops the loop, since ClearComparison(true) calls back into this
				// method.
				ClearComparison(false);

				if (attribute != null)
					valueLabel.text = attribute.GetFormattedValue();
			}
		}

		public InfoData GetInfoText()
		{
			// With no attribute set, no info data is produced.
			if (attribute == null)
				return null;

			return new InfoData(attribute.GetLongLabel(), attribute.GetDescription());
		}

		private void ClearComparison(bool updateLabel = true)
		{
			if (valueLabel != null)
				valueLabel.color = Color.white;

			if (updateLabel)
				UpdateValueLabel();
		}

		void OnDisable()
		{
			ClearComparison(true);
		}
		void OnEnable()
		{
			ClearComparison(true);
		}
	}
}
