/*
 * Potion buff that restores mana each frame and, for as long as it lasts, turns on the particles
 * on the action buttons' mana bar. OnApply stores the combat controller that OnTick reads, and
 * OnExit stops the bar's emission after running the base exit.
 */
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
		
		public override void OnTick(CharController owner)
		{
			// Scaling by the frame time gives a per-second rate: 10 at 0.02 seconds adds 0.2 mana.
			combatController.AddMana(perTickAmount * Time.deltaTime);
		}
		
		/// <summary>
		/// Swaps in the mana potion's own visual in place of the base potion effect.
		/// </summary>
		protected override void LoadPotionEffect()
		{
			effectPrefab = ResourceUtil.Load<GameObject>("ManapotionBuff", false);
		}
		
		public override void OnApply(CharController owner)
		{
			// Assigned here directly, since OnTick reads combatController and this override does
			// not call the base OnApply.
			combatController = owner.GetComponent<CombatController>();
			if (ObjectManagerHub.Instance != null)
			{
				if (ObjectManagerHub.Instance.DialogManager.ActionButtons != null)
				{
					ObjectManagerHub.Instance.DialogManager.ActionButtons.manaBarParticles.SetActive(true);
					// Clearing before enabling emission restarts the bar particles from empty on
					// each application.
					ObjectManagerHub.Instance.DialogManager.ActionButtons.manaBarParticles.particleSystem.Clear();
					ObjectManagerHub.Instance.DialogManager.ActionButtons.manaBarParticles.particleSystem.enableEmission = true;
				}
			}
		}
		
		public override void OnExit(CharController owner)
		{
			base.OnExit(owner);
			if (ObjectManagerHub.Instance != null)
			{
				if (ObjectManagerHub.Instance.DialogManager.ActionButtons != null)
				{
					// Only emission is stopped, so particles already spawned finish, and the
					// object is left active.
					ObjectManagerHub.Instance.DialogManager.ActionButtons.manaBarParticles.particleSystem.enableEmission = false;
				}
			}
		}
	}
}
