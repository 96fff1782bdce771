using System;
using Common.ObjectManager;
using Common.Util;
using Game.Core;
using UnityEngine;

namespace Game.Buff
{
	public class ManapotionBuff : PotionBuff
	{
		public ManapotionBuff(params Single[] values) : base(values)
		{
		}
		
		public override void Tick(CharController owner)
		{
			// Scaled by frame time, so perTickAmount is mana per second.
			combatController.AddMana(perTickAmount * Time.deltaTime);
		}
		
		protected override void LoadPotionEffect()
		{
			_particle = ResourceUtil.Load<GameObject>("ManapotionBuff", false);
		}
		
		/// <summary>
		/// Sets the controller that Tick uses, in place of calling base.OnApply.
		/// </summary>
		public override void OnApply(CharController owner)
		{
			combatController = owner.GetComponent<CombatController>();
			if (ObjectManagerHub.Instance != null)
			{
				if (ObjectManagerHub.Instance.Hud.Player != null)
				{
					ObjectManagerHub.Instance.Hud.Player.manaBarParticles.SetActive(true);
					// Old particles are cleared before emission is re-enabled, so the mana bar
					// effect starts fresh.
					ObjectManagerHub.Instance.Hud.Player.manaBarParticles.particleSystem.Clear();
					ObjectManagerHub.Instance.Hud.Player.manaBarParticles.particleSystem.enableEmission = true;
				}
			}
		}
		
		public override void OnRemove(CharController owner)
		{
			base.OnRemove(owner);
			if (ObjectManagerHub.Instance != null)
			{
				if (ObjectManagerHub.Instance.Hud.Player != null)
				{
					// Only emission stops: particles already emitted finish, and the object stays
					// active.
					ObjectManagerHub.Instance.Hud.Player.manaBarParticles.particleSystem.enableEmission = false;
				}
			}
		}
	}
}
