/*
 * Base for damageable objects; the default TakeDamage ignores the hit and returns false, so
 * subclasses override it.
 */
using UnityEngine;
using Common.ObjectManager;
using Game.Core.CameraBehaviour;
using Game.Skill;
using Common.Util;
using Game.Core;

namespace Game.Core
{
	public class Hitable : ManageableMonobehaviour
	{
		public virtual bool TakeDamage(Damage dmg,
									   GameObject attacker = null,
                                       bool playOnHit = true,
                                       bool playAttackerWeaponSound = false
									   )
		{
			return false;
		}
	}
}
