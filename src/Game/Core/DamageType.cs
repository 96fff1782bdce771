/*
 * Seven damage kinds, implicitly numbered from 0 (PHYSICAL) to 6 (POISON).
 */
#region using

using Common.UI;
using UnityEngine;

#endregion

namespace Game.Core
{
	public enum DamageType
	{
		PHYSICAL,
		FIRE,
		COLD,
		HOLY,
		LIGHTNING,
		ARCANE,
		POISON,
	}
}
