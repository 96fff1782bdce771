using Game.Core;
using UnityEngine;

namespace Game.Gameplay
{
	/// <summary>
	/// Put on an NPC whose health the HUD shows in the boss bar; dividers are the health fractions
	/// the bar marks (the boss's wave triggers).
	/// </summary>
	public class BossHealthbarToggle : MonoBehaviour
	{
		public float[] dividers;

		public CombatController boss;
	}
}
