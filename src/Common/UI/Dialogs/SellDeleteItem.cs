using Common.Item;
using Common.UI.Manager;
using Common.Util;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// The sell button of the selected inventory item: the first click asks (it shows the item's
	/// sell value), the second sells one of it; the view model it serves is refreshed after each.
	/// </summary>
	public class SellDeleteItem : MonoBehaviour
	{
		public enum State
		{
			None,
			Confirm
		}

		public UIButton button;

		public UILabel priceLabel;

		private ViewModel viewModel;

		private GameInventoryItem item;

		private State state = State.None;

		private void Start()
		{
			EventDelegate.Add(button.onClick, OnSellClicked);
		}

		public void SetViewModel(ViewModel viewModel)
		{
			this.viewModel = viewModel;
		}

		/// <summary>
		/// Another item's selection starts over.
		/// </summary>
		public void SetItem(GameInventoryItem item)
		{
			if (this.item != item)
			{
				state = State.None;
			}
			this.item = item;
			if (priceLabel != null)
			{
				priceLabel.text = item != null && item.GetItem() != null ? TextUtil.FormatInteger(item.GetItem().GetSellValue()) : string.Empty;
			}
		}

		public State GetState()
		{
			return state;
		}

		private void OnSellClicked()
		{
			if (item == null || item.GetItem() == null)
			{
				return;
			}
			if (state == State.None)
			{
				state = State.Confirm;
			}
			else
			{
				state = State.None;
				new ItemSeller(item.GetInventory()).SellItem(item.GetItem());
			}
			if (viewModel != null)
			{
				viewModel.Refresh();
			}
		}
	}
}
