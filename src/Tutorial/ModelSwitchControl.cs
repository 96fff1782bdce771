using Common.Hero;
using Common.ObjectManager;
using Game.Core;
using UnityEngine;

namespace Tutorial
{
	/// <summary>
	/// The intro's two hero models (male and female): once the player chose one, the other goes,
	/// and the chosen hero becomes the player's hero, who appears at the start spot.
	/// </summary>
	public class ModelSwitchControl : MonoBehaviour
	{
		/// <summary>The animator controller of the intro's models (their dance).</summary>
		public RuntimeAnimatorController animatorController;

		public GameObject femaleModel;
		public GameObject maleModel;
		public GameObject selectedModel;
		public int newHeroId;

		/// <summary>Where the player's hero starts the dungeon.</summary>
		public GameObject startSpot;

		public void DestroyOtherModel()
		{
			Destroy(selectedModel == maleModel ? femaleModel : maleModel);
		}

		/// <summary>
		/// The chosen hero becomes the active hero: the chosen model goes, and the player object,
		/// dressed as that hero, appears at the start spot.
		/// </summary>
		public void ActivateHero()
		{
			HeroManager heroes = ObjectManagerHub.Instance.HeroManager;
			heroes.SelectHero(newHeroId);
			Destroy(selectedModel);
			GameObject player = this.GetPlayerObject();
			player.transform.position = startSpot.transform.position;
			player.transform.rotation = startSpot.transform.rotation;
			player.SetActive(true);
			heroes.GetActiveHero().UpdateModel(player.GetComponent<PlayerController>().GetModel());
		}
	}
}
