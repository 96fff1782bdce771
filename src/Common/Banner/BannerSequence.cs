using System.Collections.Generic;

namespace Common.Banner
{
	/// <summary>
	/// A chain of banner placements shown one after the other (TapjoyBannerManager.ShowSequence):
	/// the first is shown when the chain starts, each next one once the current one is closed or
	/// skipped.
	/// </summary>
	public class BannerSequence
	{
		private readonly List<BannerPlacement> placements;

		private int current;

		/// <summary>Whether each banner of the chain asks for new content once it is shown.</summary>
		public readonly bool IfCreditsAreAwardedAnotherBannerInSequenceShouldBeRequested;

		public BannerSequence(List<BannerPlacement> placements, bool requestBannerWhenCreditsAreAwarded)
		{
			this.placements = placements;
			IfCreditsAreAwardedAnotherBannerInSequenceShouldBeRequested = requestBannerWhenCreditsAreAwarded;
		}

		/// <summary>True when the placement is the chain's current one.</summary>
		public bool PlacementIsInCurrentSequence(BannerPlacement placement)
		{
			return current < placements.Count && placements[current] == placement;
		}

		/// <summary>Moves on to the next placement; null once the chain is done.</summary>
		public BannerPlacement? GetNextPlacement()
		{
			current++;
			if (current < placements.Count)
			{
				return placements[current];
			}
			return null;
		}
	}
}
