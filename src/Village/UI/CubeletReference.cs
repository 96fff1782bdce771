/*
 * Shows one cubelet as a list of tier entries in a grid that can be centred, and derives a
 * selection state from whichever tier is centred. On the first SetData, it creates one
 * TierReference per cubelet-conversion blueprint and captures the background colour. It then
 * pushes the cubelet id, available tier, needed amount and pending reduction into the entries.
 * UpdateState combines those values with the centred entry to choose available, unavailable or
 * disabled, optionally tints the background, and refreshes every entry. SetData must run before
 * the other methods, because it fills the tiers, the entries and centerOnChild.
 */
using System.Collections.Generic;
using Common;
using Common.Item;
using UnityEngine;
using Common.ObjectManager;
using Common.EventManagement;
using Common.UI.Dialogs;
using Common.Util;

namespace Village.UI
{
	public class CubeletReference : MonoBehaviour
	{
		private int[] tiers;

		private bool initialized;

		public UISprite bg;

		/// <summary>
		/// Replaced on the first SetData by the background's colour, which the available state
		/// restores.
		/// </summary>
		private Color defaultBgColor = new Color(0f, 0f, 0f, 0f);

		public GameObject tierRefPrefab;

		public GameObject tierRefGrid;

		private UICenterOnChild centerOnChild;

		private TierReference selectedTierRef;

		/// <summary>
		/// When false, SetState still records the state but leaves the background colour alone.
		/// </summary>
		public bool changeBgColorState = true;

		private Color unavailableBgColor = ColorUtil.FromRgb(106, 24, 24);

		private Color disabledBgColor = ColorUtil.FromRgb(85, 85, 85);

		/// <summary>
		/// Keyed 0 to n-1 in creation order. Entry i shows tier i+1.
		/// </summary>
		private Dictionary<int, TierReference> tierRefs = new Dictionary<int, TierReference>();

		private int availableTier = -1;

		/// <summary>
		/// -1 means no tier is marked invalid.
		/// </summary>
		private int invalidTier = -1;

		/// <summary>
		/// 0 forces the disabled state ahead of every other rule in UpdateState.
		/// </summary>
		private int neededAmount = -1;

		private State currentState = State.unavailable;

		private bool hideUnavailableTiers = true;

		public void SetData(CUBELET_IDs id, bool disableUnavailableTiers = true)
		{
			// Setup runs once, so disableUnavailableTiers has effect only on the first call.
			if (!initialized)
			{
				hideUnavailableTiers = disableUnavailableTiers;
				defaultBgColor = bg.color;
				initialized = true;
				centerOnChild = GetComponentInChildren<UICenterOnChild>();
				// Only the number of blueprints is used here. Tier numbers are positions 1..n, not
				// these ids.
				tiers = System.Array.ConvertAll(ObjectManagerHub.Instance.Static.CubeletConversions.GetBlueprints(), tier => tier.id);
				for (int i = 0; i < tiers.Length; i++)
				{
					GameObject gameObject = NGUITools.AddChild(tierRefGrid, tierRefPrefab);
					TierReference tierRef = gameObject.GetComponent<TierReference>();
					UIWidget widget = gameObject.GetComponent<UIWidget>();
					// Stretches each entry to the width of this object, leaving 9 units of inset
					// on each side.
					widget.leftAnchor.Set(base.transform, 0f, 9f);
					widget.rightAnchor.Set(base.transform, 1f, -9f);
					tierRefs[i] = tierRef;
				}
				tierRefGrid.GetComponent<UIGrid>().Reposition();
			}
			// Later calls only re-target the existing entries to another cubelet id.
			UpdateTierRefs(id);
		}

		public void UpdateTierRefs(CUBELET_IDs id)
		{
			for (int i = 0; i < tiers.Length; i++)
			{
				TierReference tierReference = tierRefs[i];
				tierReference.SetData(id, i + 1);
			}
		}

		public void SetAvailableTier(int tier)
		{
			availableTier = tier;
			foreach (TierReference value in tierRefs.Values)
			{
				value.SetAvailableTier(tier);
				if (hideUnavailableTiers)
				{
					// Entries above the available tier are hidden. Repositioning the grid
					// afterwards closes the gaps they leave.
					value.gameObject.SetActive(value.IsAvailable());
				}
			}
			tierRefGrid.GetComponent<UIGrid>().Reposition();
		}

		public void SetNeededAmount(int amount)
		{
			neededAmount = amount;
			foreach (TierReference value in tierRefs.Values)
			{
				value.SetNeededAmount(amount);
			}
			UpdateState(null);
		}

		public void SetInvalidTier(int tier)
		{
			invalidTier = tier;
			UpdateState(null);
		}

		public void UpdateState(TierReference tr = null)
		{
			// If no entry is passed in, the entry currently centred is used. If nothing is
			// centred, the state becomes unavailable.
			if (null == tr && null != centerOnChild.centeredObject)
			{
				tr = centerOnChild.centeredObject.GetComponent<TierReference>();
			}
			selectedTierRef = tr;
			// Rules in order of precedence: needed amount 0 gives disabled; no selection gives
			// unavailable; a tier above the available tier gives disabled; an invalid tier or too
			// few cubelets gives unavailable; anything else gives available. Example: available
			// tier 3, selected tier 2, needed 5, reduced amount 4 gives unavailable.
			if (neededAmount == 0)
			{
				SetState(State.disabled);
			}
			else if (null == selectedTierRef)
			{
				SetState(State.unavailable);
			}
			else if (selectedTierRef.GetTier() > availableTier)
			{
				SetState(State.disabled);
			}
			else
			{
				if ((invalidTier != -1 && tr.GetTier() == invalidTier) || !tr.HasEnough())
				{
					SetState(State.unavailable);
				}
				else if (availableTier >= selectedTierRef.GetTier())
				{
					SetState(State.available);
				}
				else
				{
					SetState(State.unavailable);
				}
			}
			// Each entry also recomputes its own colour, because the needed amount or the
			// reduction may have changed.
			foreach (TierReference value in tierRefs.Values)
			{
				value.UpdateElements();
			}
		}

		public void SetToHighestTier()
		{
			TierReference highestAvailable = null;
			TierReference mostOwned = null;
			foreach (TierReference value in tierRefs.Values)
			{
				if (!value.gameObject.activeSelf)
				{
					continue;
				}
				// Prefers the highest visible tier that is available and has enough cubelets.
				if (value.IsAvailable() && value.HasEnough() && (null == highestAvailable || value.GetTier() > highestAvailable.GetTier()))
				{
					highestAvailable = value;
				}
				// Fallback choice: the visible entry with the most cubelets owned, without the
				// reduction. Because of <=, a tie goes to the entry enumerated later.
				if (null == mostOwned || mostOwned.GetFullAmount() <= value.GetFullAmount())
				{
					mostOwned = value;
				}
			}
			// If every entry is hidden, mostOwned stays null and nothing is centred.
			if (null == mostOwned)
			{
				return;
			}
			centerOnChild.CenterOn((null != highestAvailable) ? highestAvailable.gameObject.transform : mostOwned.gameObject.transform);
		}

		public void SetTier(int tier)
		{
			// Centres the first entry with this tier. If no entry matches, nothing moves. The
			// state is not recomputed here.
			foreach (TierReference value in tierRefs.Values)
			{
				if (value.GetTier() == tier)
				{
					centerOnChild.CenterOn(value.gameObject.transform);
					break;
				}
			}
		}

		public void ReduceAmount(int amount)
		{
			if (null != selectedTierRef)
			{
				// Only the selected entry is reduced. TierReference replaces its reduction rather
				// than adding to it.
				selectedTierRef.ReduceAmount(amount);
			}
		}

		private void SetState(State state)
		{
			currentState = state;
			if (!changeBgColorState)
			{
				return;
			}
			switch (state)
			{
			case State.available:
				bg.color = defaultBgColor;
				break;
			case State.unavailable:
				bg.color = unavailableBgColor;
				break;
			case State.disabled:
				bg.color = disabledBgColor;
				break;
			}
		}

		public State GetState()
		{
			return currentState;
		}

		public enum State
		{
			available = 0,
			unavailable = 1,
			disabled = 2,
		}
	}
}
