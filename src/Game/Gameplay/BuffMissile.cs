/*
 * On explosion, the missile may give its target character a named buff, and then runs the base
 * explosion either way.
 */
using Common.Util;
using Game.Buff;
using Game.Core;
using UnityEngine;

namespace Game.Gameplay
{
	public class BuffMissile : Missile
	{
		public string buffName;
		public float applyChance = 1.0f;
		public float buffDuration = 3.0f;
		
		protected override void OnExplode()
		{
			if (RandomUtil.Chance(applyChance))
			{
				if (targetObject)
				{
					var character = targetObject.GetComponent<CharController>();
					if (character)
					{
						var buffController = character.GetBuffController();
						// The buff arguments are positional: the missile's damage value first,
						// then buffDuration. A target without a CharController gets no buff.
						buffController.AddBuff(buffName, new [] { damage.value, buffDuration });
					}	
				}
			}
			
			base.OnExplode();
		}

		public void SetBuffValues(string buffName, float applyChance, float buffDuration)
		{
			this.applyChance = applyChance;
			this.buffDuration = buffDuration;
			this.buffName = buffName;
		}
	}
}
