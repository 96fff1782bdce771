/*
 * Drives the cube vault screen, where the player picks a cubelet type and two tiers, then steps a
 * conversion amount between them. InitViewModel fills the type grid with one entry per CUBELET_IDs
 * value and hooks the three UICenterOnChild scrollers. Centering a type, a left tier or a right
 * tier each ends in UpdateState, which refreshes the buttons and the preview. converterAmount is
 * the shared state: its sign picks the direction and its magnitude the step count. MoveLeft and
 * MoveRight change it, UpdateConverter turns it into consumed and gained counts, and
 * ConvertCubelets sends those counts to the inventory manager.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Util;
using Common.ObjectManager;
using Common.Item;
using Village.Buildings;
using Village;
using Common;
using Common.UI.Manager;
using Common.Info;
using Common.EventManagement;
using Common.UI;

namespace Village.UI {
	public class CubeVaultViewModel : ViewModel {

		public enum State {
			enabled,
			disabled
		}

		public GameObject cubeletGrid;
		public GameObject cubeletPrefab;
		public CubeletReference left;
		public CubeletReference right;
		private UICenterOnChild leftTierScroller;
		private UICenterOnChild rightTierScroller;
		public List<UIButton> buttons;
		public UILabel leftAmountLabel;
		public UILabel rightAmountLabel;
		public GameObject leftAmount;
		public GameObject rightAmount;
		public UILabel levelLabel;

		/// <summary>
		/// Signed step count of the pending conversion. Zero means nothing is pending, and
		/// UpdateState's default call zeroes it on every type or tier change.
		/// </summary>
		private int converterAmount;

		private TierReference leftTier;
		private TierReference rightTier;

		/// <summary>
		/// Source (converterRight) and target (converterLeft) tiers of the last computed
		/// conversion, with the count taken from the source in converterLeftAmount. ConvertCubelets
		/// uses them exactly as UpdateConverter last left them.
		/// </summary>
		private TierReference converterLeft;
		private TierReference converterRight;
		private int converterLeftAmount;

		public override void InitViewModel() {
			Events.Instance.AddListener<SelectedUIEvent>(OnSelectedUIElement);
			Events.Instance.AddListener<CubeletEvent>(OnCubeletChanged);
			Common.ObjectManager.ObjectManagerHub.Instance.BuildingManager.Dispatcher.AddListener<BuildingComponentEvent<CubeVault>>(OnCubeVaultUpgraded);
			levelLabel.text = Common.ObjectManager.ObjectManagerHub.Instance.BuildingManager.GetBuilding(BUILDING_IDs.CUBE_VAULT).GetLevelString();
			foreach (CUBELET_IDs c in System.Enum.GetValues(typeof(CUBELET_IDs))) {
					GameObject g = NGUITools.AddChild(cubeletGrid.gameObject, cubeletPrefab);
					CubeletTypeRef r = g.GetComponent<CubeletTypeRef>();
					r.SetData(c);
			}
			cubeletGrid.GetComponent<UICenterOnChild>().onCenter += OnCubeletTypeCentered;
			leftTierScroller = left.GetComponentInChildren<UICenterOnChild>();
			leftTierScroller.onCenter += OnLeftTierSelected;
			rightTierScroller = right.GetComponentInChildren<UICenterOnChild> ();
			rightTierScroller.onCenter += OnRightTierSelected;
			// The tier scrollers are not centered yet when InitViewModel returns; ResetPositions
			// runs only after this delay.
			Invoker.Invoke(ResetPositions, 0.1f);
		}

		private void ResetPositions() {
			// The left scroller starts one tier below the vault level. For example, a level 3
			// vault centers it on the TierReference whose GetTier is 2.
			int hqLvl = Common.ObjectManager.ObjectManagerHub.Instance.BuildingManager.GetBuilding(BUILDING_IDs.CUBE_VAULT).GetCurrentLevel().value - 1;
			OnLeftTierSelected(ResetPosition(leftTierScroller, hqLvl));
		}

		/// <summary>
		/// Centers the scroller on the first child TierReference with the given tier and returns
		/// its GameObject. It returns null when none matches, and the tier handlers treat null as
		/// no selection.
		/// </summary>
		private GameObject ResetPosition(UICenterOnChild slot, int tier) {
			TierReference[] tierRefs = (TierReference[])slot.GetComponentsInChildren<TierReference>();
			foreach (TierReference tr in tierRefs) {
				int t = tr.GetTier();
				if (t == tier) {
					slot.CenterOn(tr.transform);
					return tr.gameObject;
				}
			}
			return null;
		}

		private void OnCubeletTypeCentered(GameObject centeredObject) {
			CUBELET_IDs id = centeredObject.GetComponent<CubeletTypeRef>().GetId();
			SetCubeletType(id);
			// Called without an event, so the available tier comes from the cube vault looked up
			// by its building ID.
			OnCubeVaultUpgraded();
			UpdateState ();
		}

		private void SetCubeletType(CUBELET_IDs id) {
			left.SetData(id, false);
			right.SetData(id, false);
		}

		private void SetAvailableTier(int tier) {
			left.SetAvailableTier(tier);
			right.SetAvailableTier(tier);
		}

		private void OnCubeletChanged(CubeletEvent e) {
		}

		/// <summary>
		/// With an event, the level is read from the building inside it. Without one (the null
		/// default used by OnCubeletTypeCentered), the cube vault is fetched from the building
		/// manager.
		/// </summary>
		private void OnCubeVaultUpgraded(BuildingComponentEvent<CubeVault> e = null) {
			if (e != null) {
				SetAvailableTier (e.GetComponent ().GetBuilding ().GetCurrentLevel ().value);
			} else {
				SetAvailableTier (Common.ObjectManager.ObjectManagerHub.Instance.BuildingManager.GetBuilding (BUILDING_IDs.CUBE_VAULT).GetCurrentLevel ().value);
			}
		}

		private void OnLeftTierSelected(GameObject centeredObject) {
			if (centeredObject == null) return;
			OnUpdateSelectedTier (centeredObject, ref leftTier, left, right);
			// Choosing a left tier also moves the right scroller one tier higher, capped at the
			// number of conversion blueprints; left tier 2 selects right tier 3. If no right
			// TierReference has that tier, ResetPosition returns null and rightTier keeps its old
			// value.
			OnUpdateSelectedTier (ResetPosition (rightTierScroller, Mathf.Min (centeredObject.GetComponent<TierReference>().GetTier() + 1, ObjectManagerHub.Instance.Static.CubeletConversions.GetBlueprints().Length)), ref rightTier, right, left);
		}

		private void OnRightTierSelected(GameObject centeredObject) {
			OnUpdateSelectedTier (centeredObject, ref rightTier, right, left);
		}

		/// <summary>
		/// Clears the display reduction on this side's previous tier, stores the new tier through
		/// ref into leftTier or rightTier, and passes that tier to the opposite side's
		/// SetInvalidTier.
		/// </summary>
		private void OnUpdateSelectedTier(GameObject centeredObject, ref TierReference tierRef, CubeletReference current, CubeletReference other) {
			if (centeredObject == null) return;
			if (tierRef != null) {
				tierRef.ReduceAmount (0);
			}
			tierRef = UpdateInvalidTier (other, centeredObject);
			current.UpdateState ();
			// Called with its default, so converterAmount drops to 0 and any pending conversion is
			// discarded when a tier changes.
			UpdateState ();
		}

		private TierReference UpdateInvalidTier(CubeletReference cr, GameObject go) {
			TierReference tr = go.GetComponent<TierReference>();
			cr.SetInvalidTier(tr.GetTier ());
			return tr;
		}

		private bool CubeletRefsAvailable() {
			return right.GetState() == CubeletReference.State.available && left.GetState() == CubeletReference.State.available;
		}

		/// <summary>
		/// Only Move passes false, which keeps the stepped amount; every other caller zeroes it.
		/// The buttons are set before UpdateConverter runs.
		/// </summary>
		private void UpdateState(bool reset = true) {
			if (reset) {
				converterAmount = 0;
			}
			SetState (CubeletRefsAvailable () ? State.enabled : State.disabled);
			bool amount = UpdateConverter ();
		}

		private void SetState(State state) {
			switch (state) {
			case State.enabled:
				UIUtil.SetButtonState (buttons, UIButtonColor.State.Normal);
				break;
			case State.disabled:
				UIUtil.SetButtonState (buttons, UIButtonColor.State.Disabled);
				break;
			}
			// Button 0 stays usable only for a positive amount. Button 1 stays usable only while
			// the left tier's reduced amount is at least Cubelets.TIER_SHIFTING_FACTOR.
			if (state == State.enabled) {
				if (converterAmount < 1) {
					UIUtil.SetButtonState (buttons [0], UIButtonColor.State.Disabled);
				}
				if (leftTier != null ) {
					if (leftTier.GetReducedAmount() < Cubelets.TIER_SHIFTING_FACTOR) {
						UIUtil.SetButtonState (buttons [1], UIButtonColor.State.Disabled);
					}
				}
			}		
			// Button 2 is disabled whenever nothing is pending, in either state, matching
			// ConvertCubelets doing nothing at 0.
			if (converterAmount == 0) {
				UIUtil.SetButtonState (buttons [2], UIButtonColor.State.Disabled);
			}
		}

		private void OnSelectedUIElement(SelectedUIEvent e) {
			IInfo info = e.SelectedGameObject.GetInterface<IInfo> ();
			if (info != null) {
				SetInfo (info.GetInfoText ());
			}
		}

		void OnDestroy() {
			cubeletGrid.GetComponent<UICenterOnChild>().onCenter -= OnCubeletTypeCentered;
			if (Events.Instance != null) {
				Events.Instance.RemoveListener<CubeletEvent>(OnCubeletChanged);
			}
			if (Common.ObjectManager.ObjectManagerHub.Instance.BuildingManager != null) {
				if (Common.ObjectManager.ObjectManagerHub.Instance.BuildingManager.Dispatcher != null) {
					Common.ObjectManager.ObjectManagerHub.Instance.BuildingManager.Dispatcher.RemoveListener<BuildingComponentEvent<CubeVault>>(OnCubeVaultUpgraded);
				}
			}
			leftTierScroller.onCenter -= OnLeftTierSelected;
			rightTierScroller.onCenter -= OnRightTierSelected;
			Events.Instance.RemoveListener<SelectedUIEvent>(OnSelectedUIElement);
		}

		public void MoveRight() {
			Move (1);
		}

		public void MoveLeft() {
			Move (-1);
		}

		/// <summary>
		/// Steps the amount by one. If the source tier cannot cover the new amount, the step is
		/// undone and the preview is recomputed. For example, at 3 MoveRight tries 4; if the
		/// consumed count exceeds the source's GetFullAmount, the amount returns to 3.
		/// </summary>
		private void Move(int modifier) {
			converterAmount += modifier;
			if (!UpdateConverter()) {
				converterAmount -= modifier;
				bool a = UpdateConverter();
			}
			UpdateState (false);
		}

		/// <summary>
		/// Returns false only when the source tier holds too few cubelets. With either tier unset,
		/// or an amount of 0, it returns true.
		/// </summary>
		private bool UpdateConverter() {
			if (leftTier == null || rightTier == null) {
				return true;
			}

			UILabel newValue;
			GameObject enabled, disabled;
			converterRight = rightTier;
			converterLeft = leftTier;
			int converterFrom = 0;
			converterLeftAmount = 0;

			
			// A positive amount converts from the left tier into the right, so source and target
			// are swapped and the gain shows on the right. A negative amount keeps the right tier
			// as source and shows the gain on the left.
			if (converterAmount > 0) {
				enabled = rightAmount;
				disabled = leftAmount;
				converterRight = leftTier;
				converterLeft = rightTier;
				newValue = rightAmountLabel;
			} else if (converterAmount < 0) {
				enabled = leftAmount;
				disabled = rightAmount;
				newValue = leftAmountLabel;
			} else {
				SetAmountsActive(false, false);
				leftTier.ReduceAmount(0);
				rightTier.ReduceAmount(0);
				return true;
			}
			// |converterAmount| always counts cubelets on the higher-tier side, and
			// ApplyTierGrowth scales the other side. For example, amount -2 with right tier 3 and
			// left tier 1 consumes 2 tier-3 cubelets and gains ApplyTierGrowth(3, 1, 2).
			if (converterRight.GetTier() > converterLeft.GetTier()) {
				converterFrom = CubeletsUtil.ApplyTierGrowth(converterRight.GetTier(), converterLeft.GetTier(), Mathf.Abs(converterAmount));
				converterLeftAmount = Mathf.Abs(converterAmount);
			} else {
				converterFrom = Mathf.Abs(converterAmount);
				converterLeftAmount = CubeletsUtil.ApplyTierGrowth(converterRight.GetTier(), converterLeft.GetTier(), Mathf.Abs(converterAmount));
			}

			// The source's displayed amount is reduced by the consumed count so the preview
			// matches. When the source cannot cover it, nothing is shown or changed.
			if (converterLeftAmount <= converterRight.GetFullAmount()) {
				converterRight.ReduceAmount(converterLeftAmount);
				enabled.SetActive(true);
				disabled.SetActive(false);
				SetAmountValue(newValue, converterFrom);
				return true;
			}
			return false;
		}

		private void SetAmountValue(UILabel label, int amount) {
			label.text = "+" + TextUtil.FormatInteger(amount);
		}

		private void SetAmountsActive(bool leftActive, bool rightActive) {
			leftAmount.SetActive(leftActive);
			rightAmount.SetActive(rightActive);
		}

		/// <summary>
		/// Converts using the source, target and consumed count stored by the last UpdateConverter,
		/// then UpdateState resets the amount to 0.
		/// </summary>
		public void ConvertCubelets() {
			if (converterAmount != 0) {
				Common.ObjectManager.ObjectManagerHub.Instance.InventoryManager.ConvertCubelets(converterRight.GetCubeletId(), converterRight.GetTier(), converterLeft.GetTier(), converterLeftAmount);
				UpdateState();
			}
		}
	}
}
