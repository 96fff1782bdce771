using System.Collections.Generic;
using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// Shows heroes on a view: one (SetHero; null shows none) or several (SetHeroes), until Reset
	/// empties it.
	/// </summary>
	public class HeroDisplay : MonoBehaviour
	{
		private readonly List<Common.Hero.Hero> heroes = new List<Common.Hero.Hero>();

		public void SetHero(Common.Hero.Hero hero)
		{
			heroes.Clear();
			if (hero != null)
			{
				heroes.Add(hero);
			}
		}

		public void SetHeroes(IEnumerable<Common.Hero.Hero> shown)
		{
			heroes.Clear();
			heroes.AddRange(shown);
		}

		public void Reset()
		{
			heroes.Clear();
		}
	}
}
