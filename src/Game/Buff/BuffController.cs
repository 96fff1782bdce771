using System;
using System.Collections.Generic;
using UnityEngine;
using Common.EventManagement;
using Common.ObjectManager;
using Common.Util;
using Game.Core;
using Game.Skill;

namespace Game.Buff
{
	/// <summary>
	/// The buffs on one character (CharController adds it). A buff is named by its class in
	/// Game.Buff and built from the values or the skill level it is given; the same buff can be
	/// on a character several times. Dispatches a BuffEvent when a buff comes and goes.
	/// </summary>
	public class BuffController : MonoBehaviourWithDispatcher
	{
		private List<BaseBuff> buffs = new List<BaseBuff>();
		private CharController owner;

		private CharController Owner
		{
			get
			{
				if (owner == null)
				{
					owner = GetComponent<CharController>();
				}
				return owner;
			}
		}

		public BaseBuff AddBuff(string buffName, params float[] values)
		{
			return Add(buffName, values);
		}

		public BaseBuff AddBuff(string buffName, SkillLevel level)
		{
			return Add(buffName, level);
		}

		/// <summary>
		/// The character takes no damage for values[0] seconds (a revived hero's grace); the buff
		/// carries the name given.
		/// </summary>
		public BaseBuff AddBuffInvincibleTime(string buffName, float[] values)
		{
			return enabled ? Attach(buffName, new InvincibleTime(values[0])) : null;
		}

		private BaseBuff Add(string buffName, object values)
		{
			if (!enabled)
			{
				return null;
			}
			Type type = Type.GetType("Game.Buff." + buffName);
			SkillLevel level = values as SkillLevel;
			if (level != null && type != null && type.GetConstructor(new Type[] { typeof(SkillLevel) }) == null)
			{
				// A buff made from values takes the level's in the order they read them: duration,
				// damage, damage ratio, range, chance.
				values = new float[] { level.baseDuration, level.baseDamage, level.damageRatio, level.maxRange, level.activationChance };
			}
			if (type == null || !typeof(BaseBuff).IsAssignableFrom(type) || type.GetConstructor(new Type[] { values.GetType() }) == null)
			{
				Logger.LogError("Could not create buff " + buffName, LoggerCategory.NO_CATEGORY);
				return null;
			}
			return Attach(buffName, (BaseBuff)Activator.CreateInstance(type, values));
		}

		private BaseBuff Attach(string buffName, BaseBuff buff)
		{
			buffs.Add(buff);
			buff.Attach(Owner, buffName);
			RaiseEvent(new BuffEvent(BUFF_EVENT_TYPE.ADD, buff));
			return buff;
		}

		/// <summary>Removes every buff of that name.</summary>
		public void RemoveBuff(string buffName)
		{
			foreach (BaseBuff buff in buffs.ToArray())
			{
				if (buff.GetName() == buffName)
				{
					RemoveBuff(buff);
				}
			}
		}

		/// <summary>
		/// Runs when the character dies: each buff sees the death, then all are removed.
		/// </summary>
		public void RemoveAllBuffs()
		{
			foreach (BaseBuff buff in buffs.ToArray())
			{
				buff.OnDeath(Owner);
				RemoveBuff(buff);
			}
		}

		/// <summary>A disabled controller takes no buffs and runs none.</summary>
		public void EnableBuffControllEffect(bool enable)
		{
			enabled = enable;
		}

		public void RemoveBuff(BaseBuff buff)
		{
			if (buffs.Remove(buff))
			{
				buff.Detach(Owner);
				RaiseEvent(new BuffEvent(BUFF_EVENT_TYPE.REMOVE, buff));
			}
		}

		private void Update()
		{
			foreach (BaseBuff buff in buffs.ToArray())
			{
				if (buffs.Contains(buff) && !buff.Update(Owner))
				{
					RemoveBuff(buff);
				}
			}
		}

		/// <summary>The owner hits target: each buff may change the damage.</summary>
		public Damage HandleAttack(GameObject target, Damage dmg)
		{
			foreach (BaseBuff buff in buffs.ToArray())
			{
				dmg = buff.OnDealDamage(gameObject, target, dmg);
			}
			return dmg;
		}

		/// <summary>The owner takes a hit from attacker: each buff may change the damage.</summary>
		public Damage HandleDamage(GameObject attacker, Damage dmg)
		{
			foreach (BaseBuff buff in buffs.ToArray())
			{
				dmg = buff.ModifyIncomingDamage(gameObject, attacker, dmg);
				buff.OnHit(gameObject, attacker, dmg);
			}
			return dmg;
		}

		public void HandleDodge(GameObject attacker, Damage dmg)
		{
			foreach (BaseBuff buff in buffs.ToArray())
			{
				buff.OnHit(gameObject, attacker, dmg);
			}
		}

		/// <summary>
		/// A blocked hit goes on to HandleDamage, where the buffs see it.
		/// </summary>
		public void HandleBlock(GameObject attacker, Damage dmg)
		{
		}

		/// <summary>
		/// Takes away every hit on its character until its time is up.
		/// </summary>
		private class InvincibleTime : BaseBuff
		{
			public InvincibleTime(float time)
			{
				duration = time;
			}

			public override Damage ModifyIncomingDamage(GameObject owner, GameObject attacker, Damage damage)
			{
				damage.value = 0f;
				return damage;
			}
		}
	}
}
