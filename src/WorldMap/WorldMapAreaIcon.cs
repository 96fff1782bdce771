using UnityEngine;

namespace WorldMap
{
	/// <summary>
	/// The icon over an area of the world map: its name, its dungeons unlocked and its stars, its
	/// lock, and its unlock animation.
	/// </summary>
	public class WorldMapAreaIcon : MonoBehaviour
	{
		public UILabel nameLabel;
		public UILabel dungeonsLabel;
		public UILabel starsLabel;
		public GameObject lockedGO;
		public GameObject unlockAnimGO;

		public void Set(WorldMapArea area)
		{
			nameLabel.text = area.GetLocalizedAreaName();
			dungeonsLabel.text = area.GetNumberOfUnlockedDungeons() + "/" + area.GetNumberOfDungeons();
			starsLabel.text = area.GetOverallStarRating().ToString();
		}

		public void AreaActive(bool active)
		{
			lockedGO.SetActive(!active);
		}

		/// <summary>The unlock animation shows for its duration.</summary>
		public void PlayUnlockAnimation(float duration)
		{
			unlockAnimGO.SetActive(true);
			lockedGO.SetActive(false);
			Invoker.Invoke(() => unlockAnimGO.SetActive(false), duration);
		}
	}
}
