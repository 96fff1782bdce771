using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// A radio button showing an item (or a plain sprite) with its amount; an inactive button is
	/// greyed out but can still be selected.
	/// </summary>
	public class ItemRadioButton : AbstractRadioButton
	{
		public ItemIcon itemIcon;
		public UISprite icon;
		public UILabel amountLabel;
		public GameObject selectedFrame;

		private int amount;
		private bool isActive = true;

		public int Amount
		{
			get { return amount; }
			set
			{
				amount = value;
				if (amountLabel != null)
				{
					amountLabel.text = value.ToString();
				}
			}
		}

		public bool IsActive
		{
			get { return isActive; }
			set
			{
				isActive = value;
				Color tint = value ? Color.white : Color.grey;
				if (icon != null)
				{
					icon.color = tint;
				}
				if (itemIcon != null)
				{
					itemIcon.SetAlpha(value ? 1f : 0.5f);
				}
			}
		}

		protected override void OnStateChanged(RadioButtonState newState)
		{
			if (selectedFrame != null)
			{
				selectedFrame.SetActive(newState == RadioButtonState.On);
			}
		}
	}
}
