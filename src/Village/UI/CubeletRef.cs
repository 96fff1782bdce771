/*
 * One tier slot of a cubelet type, holding the id and tier that CubeletConverter compares while
 * dragging. UpdateData uses them to refresh the tier label, the owned amount from the inventory
 * manager and the sprite.
 */
using UnityEngine;
using Common.EventManagement;
using Common.ObjectManager;
using Common.Item;
using Common.Util;
using Common.UI.Manager;

namespace Village.UI {
	public class CubeletRef : MonoBehaviour {

		public UILabel tierLabel;
		public UILabel amountLabel;
		public UISprite icon;

		public int tier;
		public CUBELET_IDs id;

		public void SetData(CUBELET_IDs id, int tier, CubeVaultViewModel vm) {
			this.tier = tier;
			this.id = id;
			UpdateData ();
		}

		public void UpdateData() {
			tierLabel.text = CubeletsUtil.FormatTierLabel (tier);
			amountLabel.text = TextUtil.FormatInteger (Common.ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetCubeletAmount (id, tier));
			icon.spriteName = CubeletsUtil.BuildCubeletKey (id, tier);
		}

		private void OnDragStart() {

		}
	}
}
