using UnityEngine;

namespace Game.Gameplay
{
	/// <summary>
	/// The ground circle that shows where an area attack will land; its size is the attack's range.
	/// </summary>
	public class ImpactIndicatorCircular : MonoBehaviour
	{
		public void SetRange(float range)
		{
			transform.localScale = new Vector3(range * 2f, 1f, range * 2f);
		}
	}
}
