/*
 * Runs a timed chainsaw melee attack. When the attack lands, it arms a child damage trigger with
 * pushback, shows the chainsaw effect and opens a movement window of movementDuration seconds.
 * UpdateAttack runs each frame: it keeps the damage direction on the character's facing, and once
 * the window passes it ends the attack, disables the trigger and fires the EndAttack animation
 * trigger. Initialize must run first, because it finds the trigger and effect object that the hit
 * and end methods use.
 */
using System;
using UnityEngine;
using Game.Gameplay;
using Common.Util;

namespace Game.Core.Attacks
{
	[Serializable]
	public class BlacksmithChainsawAttack : MeleeAttack
	{
		public float movementDuration = 2.4f;

		public DamageTriggerWithPushback damageTrigger;

		GameObject chainsawEffect;

		protected bool movementActive;
		protected float movementStart;
		public bool MovementActive {
			get {
				return movementActive;
			}
		}

		protected override void OnAttackStarted ()
		{
			base.OnAttackStarted ();
			movementStart = 0f;
		}

		protected override void OnAttackHit ()
		{
			movementActive = true;
			movementStart = Time.time;
			damageTrigger.collider.enabled = true;
			Damage damage = CreateDamage ();
			damageTrigger.damage = damage;
			chainsawEffect.SetActive (true);
		}

		protected override void EndAttack ()
		{
			base.EndAttack ();
			chainsawEffect.SetActive (false);
		}

		public override bool IsActive ()
		{
			if (active) {
				return true;
			}
			// After the attack stops, it still counts as active until attackSpeed seconds past
			// lastActivated; e.g. activated at 10.0 with attackSpeed 1.5 gives true until 11.5.
			return lastActivated + attackSpeed > Time.time;
		}
		/// <summary>
		/// The chainsaw still runs, or attackSpeed seconds have not passed since it started.
		/// </summary>
		public bool IsCoolingDown ()
		{
			return IsActive ();
		}

		public override void UpdateAttack ()
		{
			if (movementActive) {
				damageTrigger.damage.direction = transform.forward;
				if(Time.time > movementStart + movementDuration)
				{
					if(active)
					{
						EndAttack();
					}
					damageTrigger.collider.enabled = false;
					active = false;
					movementActive = false;
					charController.Animator.SetTrigger(CharController.animationHashes.EndAttack);
				}
			}
		}

		public override void Initialize ()
		{
			base.Initialize();
			damageTrigger = combatController.GetComponentInChildren<DamageTriggerWithPushback>();
			damageTrigger.collider.enabled = false;
			damageTrigger.pushBackStrength = pushBackStrength;

			chainsawEffect = transform.FindChild("BlacksmithChainsawEffect").gameObject;
			chainsawEffect.SetActive(false);
		}
	}
}
