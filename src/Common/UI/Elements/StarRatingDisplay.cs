using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// A row of stars: as many are lit as the rating.
	/// </summary>
	public class StarRatingDisplay : MonoBehaviour
	{
		public GameObject[] stars = new GameObject[0];

		public void Set(int rating)
		{
			for (int i = 0; i < stars.Length; i++)
			{
				stars[i].SetActive(i < rating);
			}
		}
	}
}
