using System;
using System.Collections.Generic;

using Common.Dungeon;

namespace Common.Banner
{
	/// <summary>
	/// Shows the ad banners of the game's placements. This base has no ad network: it shows no
	/// banner and runs the callers' callbacks at once, so nobody waits for a banner; an ad
	/// network's manager (TapjoyBannerManager) overrides it.
	/// </summary>
	public class BannerManager
	{
		/// <summary>
		/// Told when a placement gets (true) or loses (false) a banner to show.
		/// </summary>
		public Action<BannerPlacement, bool> OnBannerStateChanged;

		/// <summary>
		/// didShow runs once the banner is closed (here: at once).
		/// </summary>
		public virtual void ShowBanner(BannerPlacement placement, Action didShow = null, bool requestBannerWhenCreditsAreAwarded = false)
		{
			if (didShow != null)
			{
				didShow();
			}
		}

		/// <summary>
		/// Shows the placements one after the other; didClose runs when the last one is done (here:
		/// at once).
		/// </summary>
		public virtual void ShowSequence(List<BannerPlacement> placements, Action didClose = null, bool requestBannerWhenCreditsAreAwarded = false)
		{
			if (didClose != null)
			{
				didClose();
			}
		}

		public virtual bool IsPlacementLoaded(BannerPlacement placement)
		{
			return false;
		}

		public virtual void ShowDungeonBanner(int pointNumber, DungeonDifficulty difficulty)
		{
		}

		public virtual void Shutdown()
		{
		}
	}
}
