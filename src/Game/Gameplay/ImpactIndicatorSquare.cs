using UnityEngine;

namespace Game.Gameplay
{
	/// <summary>
	/// The ground strip that shows where a straight attack will land: as wide as the attacker and
	/// as long as the attack reaches, forward from the attacker.
	/// </summary>
	public class ImpactIndicatorSquare : MonoBehaviour
	{
		public void SetRange(float width, float length)
		{
			transform.localScale = new Vector3(width * 2f, 1f, length);
		}
	}
}
