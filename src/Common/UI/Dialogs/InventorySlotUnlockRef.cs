using Common.Item;
using Common.Material;
using Common.Util;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// The next backpack slots to unlock: how many and their price in skulls; its button unlocks
	/// them through the game server, and OnDidUnlock is told whether it did.
	/// </summary>
	public class InventorySlotUnlockRef : MonoBehaviour
	{
		public UIButton unlockButton;

		public UILabel priceLabel;

		public UILabel slotsLabel;

		public CreateFinished OnDidUnlock;

		private InventorySlotUnlock data;

		private void Start()
		{
			EventDelegate.Add(unlockButton.onClick, Unlock);
		}

		public void SetData(InventorySlotUnlock unlock)
		{
			data = unlock;
			priceLabel.text = TextUtil.FormatInteger(unlock.price);
			slotsLabel.text = TextUtil.FormatInteger(unlock.additional_slots);
		}

		public void Unlock()
		{
			if (data != null)
			{
				CreateUtil.Create(new BackpackSlotUnlocker(data), OnUnlockFinished, null, gameObject);
			}
		}

		private void OnUnlockFinished(bool success)
		{
			if (OnDidUnlock != null)
			{
				OnDidUnlock(success);
			}
		}
	}
}
