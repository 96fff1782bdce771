/*
 * Displays one cubelet tier: its icon, the owned count minus a pending reduction, and a background
 * colour chosen from the needed amount and the highest available tier. It registers for
 * CubeletEvent in Awake and removes itself in OnDestroy. Only conversion events, and direct calls
 * with null, rewrite the count text. The colour changes only through UpdateElements, which
 * CubeletReference calls after each state change. As an IInfo, it gives a tier info text for
 * available tiers and a fixed message otherwise.
 */
using Common.Item;
using UnityEngine;
using Common.EventManagement;
using Common.ObjectManager;
using Common.Util;
using Common.UI.Dialogs;
using Common.Info;

namespace Village.UI
{
	public class TierReference : MonoBehaviour, IInfo
	{
		public UISprite cubeletBg;

		public UISprite icon;

		public UILabel amount;

		private CUBELET_IDs cubeletId;

		/// <summary>
		/// Amount held back from the owned count. ReduceAmount overwrites it rather than adding to
		/// it.
		/// </summary>
		private int reduction;

		private int cubeletTier = 1;

		/// <summary>
		/// -1 until it is set, so IsAvailable is false for every tier until then.
		/// </summary>
		private int maxAvailableTier = -1;

		/// <summary>
		/// -1 until it is set, so HasEnough holds until then as long as the reduced amount is at
		/// least -1.
		/// </summary>
		private int neededAmount = -1;

		private static Color greyColor = ColorUtil.FromRgb(97, 97, 97);

		private static Color notEnoughColor = ColorUtil.FromRgb(145, 36, 36);

		private static Color availableColor = ColorUtil.FromRgb(27, 50, 74);

		private void Awake()
		{
			Events.Instance.AddListener<CubeletEvent>(OnCubeletsChanged);
			// Writes an initial count for the default cubelet id and tier 1, before SetData
			// assigns the real ones.
			OnCubeletsChanged(null);
		}

		public void SetData(CUBELET_IDs id, int tier)
		{
			cubeletId = id;
			cubeletTier = tier;
			UpdateElements();
			OnCubeletsChanged(null);
		}

		public void SetAvailableTier(int availableTier)
		{
			maxAvailableTier = availableTier;
			UpdateElements();
		}

		public void SetNeededAmount(int amount)
		{
			neededAmount = amount;
			UpdateElements();
		}

		public bool HasEnough()
		{
			// Example: needed 3, owned 5, reduction 2 gives 3 <= 3, which is true.
			return neededAmount <= GetReducedAmount();
		}

		public bool IsAvailable()
		{
			return maxAvailableTier >= cubeletTier;
		}

		public void UpdateElements()
		{
			// A needed amount of 0 is checked first, so it overrides both the tier limit and the
			// owned count.
			if (neededAmount == 0)
			{
				SetState(TierState.disabled);
			}
			else if (cubeletTier > maxAvailableTier)
			{
				SetState(TierState.unavailable);
			}
			else if (neededAmount > GetReducedAmount())
			{
				SetState(TierState.notEnough);
			}
			else
			{
				SetState(TierState.available);
			}
		}

		private void SetState(TierState state)
		{
			switch (state)
			{
			case TierState.available:
				SetAvailableState();
				break;
			case TierState.unavailable:
				SetUnavailableState();
				break;
			case TierState.notEnough:
				SetNotEnoughState();
				break;
			case TierState.disabled:
				SetDisabledState();
				break;
			}
		}

		private void SetAvailableState()
		{
			cubeletBg.color = availableColor;
			icon.spriteName = CubeletsUtil.BuildCubeletKey(cubeletId, cubeletTier);
			// Only the disabled state dims the icon and the count. The unavailable state shares
			// its grey background but keeps full opacity.
			icon.alpha = 1f;
			amount.alpha = 1f;
		}

		private void SetUnavailableState()
		{
			cubeletBg.color = greyColor;
			icon.spriteName = CubeletsUtil.BuildCubeletKey(cubeletId, cubeletTier);
			icon.alpha = 1f;
			amount.alpha = 1f;
		}

		private void SetNotEnoughState()
		{
			cubeletBg.color = notEnoughColor;
			icon.spriteName = CubeletsUtil.BuildCubeletKey(cubeletId, cubeletTier);
			icon.alpha = 1f;
			amount.alpha = 1f;
		}

		private void SetDisabledState()
		{
			cubeletBg.color = greyColor;
			icon.spriteName = CubeletsUtil.BuildCubeletKey(cubeletId, cubeletTier);
			icon.alpha = 0.3f;
			amount.alpha = 0.2f;
		}

		private void OnCubeletsChanged(CubeletEvent e = null)
		{
			// Other cubelet event types are ignored. Only the count text changes here, not the
			// state colour.
			if (null == e || e.type == CUBELET_EVENT_TYPE.CONVERT)
			{
				amount.text = TextUtil.FormatInteger(GetReducedAmount());
			}
		}

		public int GetTier()
		{
			return cubeletTier;
		}

		public CUBELET_IDs GetCubeletId()
		{
			return cubeletId;
		}

		public int GetReducedAmount()
		{
			return GetFullAmount() - reduction;
		}

		public int GetFullAmount()
		{
			// Read from the inventory on every call, so the result is never cached here.
			return ObjectManagerHub.Instance.InventoryManager.GetCubeletAmount(cubeletId, cubeletTier);
		}

		public void ReduceAmount(int amount)
		{
			reduction = amount;
			// Refreshes the count text right away. The colour follows on the next UpdateElements
			// call.
			OnCubeletsChanged(null);
		}

		private void OnDestroy()
		{
			if (Events.Instance != null)
			{
				Events.Instance.RemoveListener<CubeletEvent>(OnCubeletsChanged);
			}
		}

		public InfoData GetInfoText()
		{
			if (IsAvailable())
			{
				string key = LocaKeys.CubeletTierInfo;
				// The eight arguments go in slot order to the CubeletTierInfo key. Even slots take
				// fixed strings; odd slots take the localized cubelet name, the reduced count, the
				// name again and the tier number.
				string[] args = new string[8];
				args[0] = StringDecryptor.Get(110881);
				args[1] = LocaUtil.Localize(string.Format(StringDecryptor.Get(110896), CubeletsUtil.BuildCubeletKeyName(cubeletId)));
				args[2] = StringDecryptor.Get(8820);
				args[3] = TextUtil.FormatInteger(GetReducedAmount());
				args[4] = StringDecryptor.Get(16414);
				args[5] = LocaUtil.Localize(CubeletsUtil.BuildCubeletKeyName(cubeletId));
				args[6] = StringDecryptor.Get(4636);
				args[7] = TextUtil.FormatInteger(cubeletTier);
				return new InfoData(LocaUtil.Localize(key, args));
			}
			return new InfoData(LocaUtil.Localize(StringDecryptor.Get(110919)));
		}

		private enum TierState
		{
			notEnough = 0,
			available = 1,
			unavailable = 2,
			disabled = 3,
		}
	}
}
