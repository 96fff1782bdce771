/*
 * Melee spin attack. On the hit event, the model rotates about Y through numRotations full turns
 * over movementDuration, following movementCurve. Every update it checks whether the player is
 * within hitCone degrees of the model's facing and within 1.3 times damageRange, and it damages
 * the player at most once per attack. An optional indicator is shown from attack start until the
 * hit. After the duration, the attack is ended and the model's local rotation is reset.
 */
using Common;
using Common.Util;
using Game.Core;
using Game.Core.Attacks;
using Game.FX;
using Game.Gameplay;
using Game.UI;
using System;
using UnityEngine;

namespace Game.Core.Attacks
{
	[Serializable]
	public class WhirlAttack : MeleeAttack
	{
		public AnimationCurve movementCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

		public float movementDuration = 0.3f;

		public bool showIndicator;

		public string impactIndicatorPrefabPath = "Prefabs/Particles/Fire/YellowIndicator";

		public int numRotations = 1;

		protected bool movementActive;

		protected float movementStart;

		protected float hitCone = 30f;

		protected bool playerHit;

		private GameObject indicator;

		public override void Initialize()
		{
			base.Initialize();
			if (showIndicator)
			{
				// The indicator is parented to the attacker and hidden, and it is only shown
				// between OnAttackStarted and OnAttackHit.
				indicator = UnityEngine.Object.Instantiate(ResourceUtil.Load<GameObject>(impactIndicatorPrefabPath)) as GameObject;
				indicator.transform.parent = base.transform;
				GameObjectUtil.InitializeObject(indicator);
				indicator.transform.localScale = Vector3.one * damageRange * 2f;
				indicator.SetActive(false);
			}
		}

		protected override void OnAttackStarted()
		{
			base.OnAttackStarted();
			movementStart = 0f;
			playerHit = false;
			if (showIndicator)
			{
				indicator.SetActive(true);
			}
		}

		protected override void OnAttackHit()
		{
			movementActive = true;
			movementStart = Time.time;
			if (showIndicator)
			{
				indicator.SetActive(false);
			}
		}

		public override void UpdateAttack()
		{
			// The end check runs before the spin step, so the last frame resets the model instead
			// of applying a late angle.
			if (movementActive && Time.time > movementStart + movementDuration)
			{
				if (active)
				{
					EndAttack();
				}
				active = false;
				movementActive = false;
				charController.model.transform.localEulerAngles = Vector3.zero;
			}
			if (!movementActive)
			{
				return;
			}
			float time = (Time.time - movementStart) / movementDuration;
			// Example: halfway through with the default ease-in-out curve and one rotation, the
			// curve gives 0.5, so the angle is 180 degrees.
			float angle = movementCurve.Evaluate(Mathf.Clamp01(time)) * 360f * (float)numRotations;
			charController.model.transform.localEulerAngles = new Vector3(0f, angle, 0f);
			if (!playerHit)
			{
				GameObject gameObject = combatController.GetPlayerObject();
				if ((bool)gameObject)
				{
					Vector3 vector = gameObject.transform.position - base.transform.position;
					float num = Vector3.Angle(charController.model.transform.forward, vector);
					// The cone turns with the model, so the 30-degree half-angle sweeps a
					// 60-degree wedge around the attacker as it spins.
					if (num <= hitCone && vector.magnitude < damageRange * 1.3f)
					{
						Damage damage = CreateDamage(gameObject.GetComponent<CombatController>());
						gameObject.GetComponent<CombatController>().TakeDamage(damage, base.gameObject, true, true);
						playerHit = true;
					}
				}
			}
		}
	}
}
