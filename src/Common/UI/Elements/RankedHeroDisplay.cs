using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// One of the top heroes of a highscore list: its rank and the hero; no hero hides it.
	/// </summary>
	public class RankedHeroDisplay : MonoBehaviour
	{
		public UILabel rank;
		public UILabel heroName;
		public GameObject heroRoot;

		public void SetRank(int rank)
		{
			this.rank.text = rank.ToString();
		}

		public void SetHero(Common.Hero.Hero hero)
		{
			heroRoot.SetActive(hero != null);
			heroName.text = hero == null ? string.Empty : hero.getHeroData().name;
		}
	}
}
