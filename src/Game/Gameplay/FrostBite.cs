using UnityEngine;
using Game.Core;

namespace Game.Gameplay
{
	/// <summary>
	/// Frost biting the ground around where it was cast: cold damage to the targets in its radius
	/// for its duration.
	/// </summary>
	public class FrostBite : MultishardGroundAE
	{
		private void Awake()
		{
			damageType = DamageType.COLD;
		}
	}
}
