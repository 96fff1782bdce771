/*
 * Lists the attack kinds: melee and ranged, plus three player-specific attacks, with MeleeAttack
 * at 0.
 */
using UnityEngine;

namespace Game.Core
{
public enum AttackClass
{
	MeleeAttack,
	RangedAttack,
	PlayerDashAttack,
	PlayerWandAttack,
	PlayerStaffAttack
}
}
