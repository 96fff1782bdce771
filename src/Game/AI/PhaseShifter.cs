/*
 * Drives an NPC that periodically phase-shifts: it slows, shrinks its nav agent radius to almost
 * nothing, gets a shimmer buff and is forced to wander, then reverts after four to five seconds. A
 * shift is triggered by an idle timer in Update or by a random number of non-dodged hits in
 * OnTakeDamage, and both paths go through IsPhaseShiftAvailable. finalOutAlpha is the shared timer
 * for the shift's length and for a four-second cooldown after it.
 */
namespace Game.AI
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using Game.Core;
	using Game.Core.Attacks;
	using Game.Gameplay;
	using Game.FX;
	using Common.ObjectManager;
	using Common.Util;
	using Game.NPC;
	using Common.FiniteStateMachine;


	/// <summary>
	/// This NPC AI teleports out of melee range a random number of times.
	/// </summary>
	public class PhaseShifter : FSMBase<AISTATES>
	{
		/// <summary>
		/// Sampled over phaseTime 0 to 1; it rises from 0 to 1 at the midpoint and falls back to 0,
		/// so in both coroutines the model scale goes 1, then 1.5 at phaseTime 0.5, then back to 1.
		/// </summary>
		public AnimationCurve phaseShiftPopUp = new AnimationCurve(new Keyframe(0, 0, -1, 1), new Keyframe(0.5f, 1, 0, 0), new Keyframe(1, 0, 1, -1));

		/// <summary>
		/// Counts down from 1 to 0: over phaseShiftTime seconds while phaseActive, otherwise over
		/// four seconds. A new shift needs it at 0.
		/// </summary>
		private float finalOutAlpha;

		private float phaseShiftTime;
		private bool phaseActive;
		private float baseRadius;

		/// <summary>
		/// Hit threshold, re-rolled to 2, 3 or 4 because the integer Random.Range excludes its
		/// upper bound.
		/// </summary>
		private int randRange = 0;
		private int hitCounter = 0;
		private float idleTime = 0;

		private NPCSkillInfo m_PhaseShiftShimmerEffect;

		public bool PhaseShiftActive
		{
			get
			{
				return phaseActive;
			}
		}

		protected override void OnAwake()
		{
			base.OnAwake();

			wanderDistance = 7f;

			m_PhaseShiftShimmerEffect = (NPCSkillInfo)ObjectManagerHub.Instance.Static.NPCSkillFactory.GetBlueprint("PhaseShifter");
		}

		/// <summary>
		/// Resets counters used to determine if phase shift should be done.
		/// </summary>
		private void ResetCounters()
		{
			randRange = UnityEngine.Random.Range(2, 5);
			hitCounter = 0;
			idleTime = UnityEngine.Random.Range(9f, 13f);
		}

		/// <summary>
		/// Set up the PhaseShifter
		/// </summary>
		protected override void Start()
		{
			base.Start();

			baseRadius = cachedNpcController.Agent.radius;
			ResetCounters();

			idleTime = 0.2f; // to make Phase Shift more likely on start

		}

		protected override void Update()
		{
			base.Update();

			if (cachedNpcController.IsSpawning())
			{
				return;
			}

			if (this != null)
			{
				if (!phaseActive)
				{
					finalOutAlpha = Mathf.Clamp01(finalOutAlpha - (Time.deltaTime / 4f));
				}
				else
				{
					finalOutAlpha = Mathf.Clamp01(finalOutAlpha - (Time.deltaTime / phaseShiftTime));

					// Shimmer out Done
					if (finalOutAlpha == 0)
					{
						StartCoroutine(StopPhaseShift());
					}
				}

				// Once idleTime reaches 0 it stays there, and a shift is retried every frame until
				// one is available; StartPhaseShift then re-rolls it to 9 to 13 seconds.
				idleTime = Mathf.Max(idleTime - Time.deltaTime, 0);
				
				if (idleTime == 0)
				{
					if (IsPhaseShiftAvailable())
					{
						StartCoroutine(StartPhaseShift());
					}
				}
			}
			else
			{
				Common.Util.Logger.LogWarning("Not CC'd", LoggerCategory.NO_CATEGORY);
			}
		}

		public bool IsPhaseShiftAvailable()
		{
			// False during a shift and for the four seconds after it, while finalOutAlpha decays
			// again.
			return !phaseActive && finalOutAlpha == 0;
		}

        protected IEnumerator StartPhaseShift()
        {
            ResetCounters();
            phaseShiftTime = UnityEngine.Random.Range(4f, 5f);

            cachedNpcController.ModifyMovementSpeed(0.5f);
            phaseActive = true;
            finalOutAlpha = 1f;

            stateMachine2.ChangeState(AISTATES.WANDER);
            cachedNpcController.Agent.radius = 0.00001f;

            float phaseTime = 0;
            // phaseTime advances by deltaTime / 0.25, so the pop lasts a quarter second. The
            // previousPhaseTime check makes the material reset and buff happen exactly once, on
            // the frame phaseTime crosses 0.5.
            while (phaseTime < 1f)
            {
                float previousPhaseTime = phaseTime;
                phaseTime = phaseTime + Time.deltaTime / 0.25f;

                if (phaseTime >= 0.5f)
                {
                    if (previousPhaseTime < 0.5f)
                    {
						CharacterMaterialModifier modifier = GetComponent<CombatController>().MaterialModifier;
						modifier.Reset();
                        cachedNpcController.GetBuffController().AddBuff(m_PhaseShiftShimmerEffect.skillEffect, m_PhaseShiftShimmerEffect.values);
                    }
                }


                float popUpScale = UnityEngine.Mathf.Lerp(1.0F, 1.5f, phaseShiftPopUp.Evaluate(UnityEngine.Mathf.Clamp01(phaseTime)));
                cachedNpcController.model.transform.localScale = Vector3.one * popUpScale;

                yield return new WaitForEndOfFrame();
            }
        }


        protected IEnumerator StopPhaseShift()
        {
            cachedNpcController.ModifyMovementSpeed(2);

			finalOutAlpha = 1f;
			cachedNpcController.Agent.radius = baseRadius;
            phaseActive = false;


            float phaseTime = 0;
            // Same quarter-second pop as StartPhaseShift, but it removes the shimmer buff at the
            // midpoint instead of adding it.
            while (phaseTime < 1f)
            {
                float previousPhaseTime = phaseTime;
                phaseTime = phaseTime + Time.deltaTime / 0.25f;

                if (phaseTime >= 0.5f)
                {
                    if (previousPhaseTime < 0.5f)
                    {
						CharacterMaterialModifier modifier = GetComponent<CombatController>().MaterialModifier;
						modifier.Reset();
                        cachedNpcController.GetBuffController().RemoveBuff(m_PhaseShiftShimmerEffect.skillEffect);
                    }
                }

                float popUpScale = UnityEngine.Mathf.Lerp(1.0F, 1.5f, phaseShiftPopUp.Evaluate(UnityEngine.Mathf.Clamp01(phaseTime)));
                cachedNpcController.model.transform.localScale = Vector3.one * popUpScale;

                yield return new WaitForEndOfFrame();
            }
        }

		/// <summary>
		/// Builds stateMachine2, the machine that StartPhaseShift and SetAttackState drive; it
		/// starts in WANDER.
		/// </summary>
		protected override void SetupFSM()
		{
			var Idle = stateMachine2.AddState(new DefaultIdleState());
			var Wander = stateMachine2.AddState(new PhaseShifterWander());
			var Attack = stateMachine2.AddState(new DefaultAttackState());

			stateMachine2.SetInitialState(AISTATES.WANDER);
		}

		/// <summary>
		/// Builds stateMachine with the wander state that picks points around the target player.
		/// </summary>
		protected override void SetupBaseFSM()
		{
			var Idle = stateMachine.AddState(new IdleState());
			var Attack = stateMachine.AddState(new AttackState());
			var Wander = stateMachine.AddState(new PhaseShifterWanderState());

			stateMachine.SetInitialState(AISTATES.WANDER);
		}

		public override void OnTakeDamage(Damage dmg)
		{
			base.OnTakeDamage(dmg);

			// Zero-value damage neither counts as a hit nor triggers a shift.
			if (dmg.value == 0)
			{
				return;
			}

			if (!dmg.dodged)
			{
				hitCounter++;

				// hitCounter is only cleared by ResetCounters, so once the threshold is met every
				// further hit retries the shift.
				if (hitCounter >= randRange)
				{
					if (IsPhaseShiftAvailable())
					{
						StartCoroutine(StartPhaseShift());
					}
				}
			}
		}

		public override void SetAttackState()
		{
			stateMachine2.ChangeState(AISTATES.ATTACK);
		}

		public override bool AttackConditionsMet()
		{
			return !phaseActive && DistanceToPlayer() <= engageRange && !PlayerIsStealthed();
		}

		public override void SetupAttacks()
		{
			MeleeAttack melee = ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance(3) as MeleeAttack;
			cachedCombatController.Attacks = new BaseAttack[] { melee };
		}
	}
}
