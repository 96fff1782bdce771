/*
 * Permanent buff that checks each hit that has a direction against a's facing, or against the
 * reverse facing when the skill's invert parameter is 1. Hits within blockAngle are zeroed and
 * flagged as blocked, and for melee hits b is pushed away if it has a PlayerController. Hits
 * outside the arc stun a for one second and push it along the hit direction. Damage with a zero
 * direction passes through untouched.
 */
using UnityEngine;
using Common.Util;
using Game.Gameplay;
using Game.Core;
using Game.Skill;

namespace Game.Buff
{
	public class DirectionalShield : BaseBuff
	{
		public float blockAngle;
		public bool invertFacing = true;
		public DirectionalShield (SkillLevel sl)
		{
			duration = float.PositiveInfinity;
			blockAngle = System.Convert.ToSingle (sl.additionalParams ["angle"]);
			if (sl.additionalParams.ContainsKey ("invert")) {
				if (System.Convert.ToSingle (sl.additionalParams ["invert"]) == 1f) {
					invertFacing = true;
				} else {
					invertFacing = false;
				}
			} else {
				invertFacing = false;
			}

		}
	
		public override Damage ModifyIncomingDamage (GameObject a, GameObject b, Damage dmg)
		{
			if (dmg.direction != Vector3.zero) {
				// Example: with blockAngle 60 and no invert, a hit whose direction lies 45 degrees
				// from a's forward is blocked, while one at 90 degrees stuns a instead.
				float rotation = Vector3.Angle (dmg.direction, a.transform.forward * (invertFacing ? -1 : 1));
				if (rotation < blockAngle) {
					dmg.blocked = true;
					dmg.crit = false;
					dmg.dodged = false;
					dmg.value = 0;
					dmg.relativeValue = 0;
					PlayerController target = b.GetComponent<PlayerController> ();
					if (target != null && dmg.isMelee) {
						target.PushBack (b.transform.position - a.transform.position, 5f, 1f);
					}

				} else {
					CharController target = a.GetComponent<CharController> ();
					target.Stun (1f);
					target.PushBack (dmg.direction, 2f, 2f);
				}

			}
			return base.ModifyIncomingDamage (a, b, dmg);
		}
	}
}
