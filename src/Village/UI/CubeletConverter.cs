/*
 * Drag item for converting cubelets by dragging one tier onto another. Initialize shows the source
 * and starts dragging at once. While dragging, hovering a CubeletRef of the same type but another
 * tier previews the exchange. Releasing then performs it through the inventory manager.
 */
using UnityEngine;
using Common.EventManagement;
using Common.ObjectManager;
using Common.Item;
using Common.Util;
using Common.UI;

namespace Village.UI {
	public class CubeletConverter : UIDragDropItem {

		public UISprite leftIcon;
		public UISprite rightIcon;
		public UILabel leftAmount;
		public UILabel rightAmount;

		/// <summary>
		/// Counts from the last preview: tmpLeftAmount is taken from the source tier, and
		/// tmpRightAmount is gained in the target tier.
		/// </summary>
		int tmpLeftAmount;
		int tmpRightAmount;

		CUBELET_IDs from;
		CUBELET_IDs to;
		int fromTier;
		int toTier;

		public void Initialize(CUBELET_IDs leftCubelet, int leftTier) {
			this.from = leftCubelet;
			this.fromTier = leftTier;

			leftIcon.spriteName = CubeletsUtil.BuildCubeletKey (from, fromTier);
			leftAmount.text = TextUtil.FormatInteger (Common.ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetCubeletAmount (from, fromTier));
			rightIcon.enabled = false;
			rightAmount.enabled = false;
			dragAutomatically = true;
			// Start and OnDragDropStart are called directly, so dragging begins as soon as the
			// item is initialized.
			Start ();
			OnDragDropStart ();
		}

		protected override void OnDragDropStart() {
			base.OnDragDropStart();
		}

		protected override void OnDragDropMove(Vector2 delta) {
			base.OnDragDropMove(delta);
			if (UICamera.hoveredObject != null) {
				CubeletRef cr = UICamera.hoveredObject.GetComponent<CubeletRef> ();
				if (cr != null && cr.id == from && cr.tier != fromTier) {
					to = cr.id;
					toTier = cr.tier;
					// Prices a single step. Moving up, a source cubelets buy 1 of the target;
					// moving down, 1 source cubelet yields a.
					int a = CubeletsUtil.ApplyTierGrowth (fromTier, toTier, 1);
					if (toTier > fromTier) {
						tmpLeftAmount = a;
						tmpRightAmount = 1;
					} else {
						tmpLeftAmount = 1;
						tmpRightAmount = a;
					}
					leftAmount.text = TextUtil.FormatInteger (tmpLeftAmount);
					rightAmount.text = TextUtil.FormatInteger (tmpRightAmount);
					rightIcon.spriteName = CubeletsUtil.BuildCubeletKey (to, toTier);
					rightIcon.enabled = true;
					rightAmount.enabled = true;
				} else {
					rightIcon.enabled = false;
					rightAmount.enabled = false;
					leftAmount.text = TextUtil.FormatInteger (Common.ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetCubeletAmount (from, fromTier));
				}
			}
		}

		protected override void OnDragDropRelease(GameObject surface) {
			base.OnDragDropRelease(surface);
			// The enabled right icon marks that a target was last previewed. The conversion uses
			// that target's tier and tmpLeftAmount.
			if (rightIcon.enabled) {
				Common.ObjectManager.ObjectManagerHub.Instance.InventoryManager.ConvertCubelets(from, fromTier, toTier, tmpLeftAmount);
			}
		}

		protected override void OnDragDropEnd() {

			// The item is hidden rather than destroyed when the drag ends.
			gameObject.SetActive(false);
		}
	}
}
