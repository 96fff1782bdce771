using System.Collections.Generic;
using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// A row of stars: one shown for each of the total, the first ones filled.
	/// </summary>
	public class SimpleStarRow : MonoBehaviour
	{
		public List<GameObject> stars = new List<GameObject>();

		/// <summary>The filled look of each star, in the same order.</summary>
		public List<GameObject> filled = new List<GameObject>();

		public void SetData(int filledCount, int total)
		{
			for (int i = 0; i < stars.Count; i++)
			{
				stars[i].SetActive(i < total);
				if (i < filled.Count)
				{
					filled[i].SetActive(i < filledCount);
				}
			}
		}
	}
}
