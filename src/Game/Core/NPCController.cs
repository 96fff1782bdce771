/*
 * Drives a navmesh-moved non-player character. It scales travel and turn speed multiplicatively,
 * feeds the current speed ratio to the animator each frame, and keeps the agent's path in step
 * with movement enable/disable and animation pause. On death it notifies the dungeon about boss
 * kills, clears buffs and AI, and swaps in a quality-dependent death model. For a dungeon boss it
 * then kills all remaining enemies.
 */
using Common.ObjectManager;
using Common.Util;
using Game.AI;
using Game.UI.HUDElements;
using UnityEngine;

namespace Game.Core
{
	public class NPCController : CharController
	{
	    /// <summary>
	    /// Wing and dungeon bosses trigger dungeon callbacks in Die, and a dungeon boss also
	    /// triggers the kill-all step.
	    /// </summary>
	    public enum NPCCategory
	    {
	        Regular = 0,
	        Elite = 10,
	        WingBoss = 20,
	        DungeonBoss = 30,
	    }

		public NPCCategory category;
	    public string localizationID;

	    /// <summary>
	    /// Unscaled speed; the agent's actual speed is always this times movementSpeedScale.
	    /// </summary>
	    protected float movementSpeed;
	    private float baseTurnSpeed;
	    /// <summary>
	    /// Accumulated product of every ModifyMovementSpeed factor, starting at 1.
	    /// </summary>
	    protected float movementSpeedScale = 1f;

	    private GameObject deathModel;
	    private GameObject deathModelLowQuality;
	    private NPCEngageBehaviour npcEngageBehaviour;
	    /// <summary>
	    /// The default curve runs from (0,1) to (1,1), so it maps every input in that range to 1.
	    /// </summary>
	    public AnimationCurve angleToSpeed = AnimationCurve.Linear(0f, 1f, 1f, 1f);
	    public float pushBackScale = 1f;

	    protected bool isDead;

	    public float BaseMovementSpeed => movementSpeed;

		public float MovementSpeedScaleFactor => movementSpeedScale;

		public float TurnSpeed => baseTurnSpeed;

		protected override void OnAwake()
		{
		    base.OnAwake();
		}

		protected override void OnStart()
		{
            // Captured at start so later ModifyMovementSpeed calls scale from the agent's
            // configured angular speed.
            baseTurnSpeed = this.navMeshAgent.angularSpeed;
            npcEngageBehaviour = GetComponent<NPCEngageBehaviour>();

            base.OnStart();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			// Reports speed as a fraction of base speed: moving at 2 with movementSpeed 4 sets
			// 0.5, whatever the current scale.
			animator.SetFloat(CharController.animationHashes.PercentageOfMaxMoveSpeed, navMeshAgent.velocity.magnitude / movementSpeed);
	        if (navMeshAgent.enabled)
	        {
	            if (navMeshAgent.hasPath)
	            {
	                // Clears a path whose destination equals the current position, so the agent
	                // does not keep reporting a path once it is there.
	                if (navMeshAgent.destination == this.transform.position)
	                {
	                    navMeshAgent.ResetPath();
	                }
	            }
	        }
		}

		/// <summary>
		/// Keeps the current scale: setting 4 while scale is 0.5 gives an agent speed of 2.
		/// </summary>
		public void SetBaseMovementSpeed(float newBaseMovementSpeed)
		{
		    movementSpeed = newBaseMovementSpeed;
            if (navMeshAgent != null)
            {
                navMeshAgent.speed = newBaseMovementSpeed*movementSpeedScale;
            }
		}

	    public void SetAngleToSpeedCurve(AnimationCurve angleToSpeed)
	    {
	        this.angleToSpeed = angleToSpeed;
	    }

		/// <summary>
		/// Factors compound, so 0.5 then 2 restores the original speed, while a factor of 0 cannot
		/// be undone by later calls. Turn speed is scaled by the same factor.
		/// </summary>
		public override void ModifyMovementSpeed(float movementSpeedFactor)
		{
		    movementSpeedScale *= movementSpeedFactor;
		    baseTurnSpeed *= movementSpeedFactor;
            if (navMeshAgent != null)
            {
                navMeshAgent.angularSpeed *= movementSpeedFactor;
                navMeshAgent.speed = movementSpeed * movementSpeedScale;
            }
		}

	    public bool IsMoving()
	    {
	        if (navMeshAgent != null)
	        {
	            // Uses desiredVelocity, so this reflects intent to move even before the agent has
	            // accelerated.
	            return navMeshAgent.desiredVelocity.magnitude > 0f;
	        }
	        return false;
	    }

		public void Move(Vector3 targetPosition)
		{
			// Dead NPCs ignore move orders.
			if (navMeshAgent == null || isDead)
			{
				return;
			}

		    if (IsMovementEnabled() && navMeshAgent.isActiveAndEnabled)
		    {
                var result = navMeshAgent.SetDestination(targetPosition);
                navMeshAgent.Resume();
            }
            else
		    {
                // Halts any current path when movement is disabled.
                navMeshAgent.Stop();
            }
		}

        public void StopMovement()
		{
            if (navMeshAgent != null)
            {
                if (navMeshAgent.isActiveAndEnabled)
                {
                    // Retargeting to the current position drops the old destination, so a later
                    // Resume does not continue toward it.
                    var result = navMeshAgent.SetDestination(transform.position);
                    navMeshAgent.Stop();
                }
            }
		}

        public Vector3 GetMovmentTarget()
        {
            return navMeshAgent.destination;
        }

	    public override void EnableMovement()
	    {
            if (navMeshAgent != null)
            {
                navMeshAgent.Resume();
            }

            base.EnableMovement();
	    }

        public override void DisableMovement()
        {
            // Clears the destination before the base class marks movement disabled.
            StopMovement();

            base.DisableMovement();
        }

		public override void Die()
		{
			if (this.GetPlayerObject() == null)
			{
				return;
			}

		    // Makes Die run once, so dungeon boss callbacks fire a single time.
		    if (isDead)
		    {
                return;
		    }
            isDead = true;

		    if (ObjectManagerHub.Instance.currentActivity != null)
		    {
		        if (ObjectManagerHub.Instance.currentActivity.mDungeon != null)
		        {
                    if (category == NPCCategory.WingBoss)
		            {
                        ObjectManagerHub.Instance.currentActivity.mDungeon.OnWingBossDeath();
		            }
		            else if (category == NPCCategory.DungeonBoss)
		            {
                        ObjectManagerHub.Instance.currentActivity.mDungeon.OnBossDeath();
		            }
		        }
		    }

		    // Buffs are stripped before the AI and model teardown below.
		    this.GetBuffController().RemoveAllBuffs();
		    this.GetBuffController().EnableBuffControllEffect(false);

			BaseAI baseAI = GetComponent<BaseAI>();
		    if (baseAI != null)
		    {
		        baseAI.Die();
		    }

			//Instance based Model Loading
			GameObject deathModelToInstantiate;
			//Check which deathModel is needed
			if (QualityManager.qualityLevel == QualityManager.QualityLevel.LowQuality)
			{
				deathModelToInstantiate = deathModelLowQuality;
			}
			else
			{
				deathModelToInstantiate = deathModel;
			}

			// With a death model, the NPC object is destroyed directly and base.Die is skipped.
			// Without one, base.Die handles the death instead.
			if (deathModelToInstantiate != null)
			{
                // With anti-aliasing on, no death model is spawned, but the NPC is still
                // destroyed.
                if (!QualityManager.antiAliasingEnabled)
				{
					GameObject model_t = (GameObject)Instantiate(deathModelToInstantiate, transform.position, transform.rotation);
					// Applies the live model's world x-scale uniformly to the death model.
					model_t.transform.localScale = model.transform.lossyScale.x * Vector3.one;
				}
				Destroy(gameObject);
			}
			else
			{
				base.Die();
			}

		    if (ObjectManagerHub.Instance.currentActivity != null)
		    {
		        // Only requires an activity, not a dungeon; a dungeon boss's death clears every
		        // other enemy.
		        if (category == NPCCategory.DungeonBoss)
		        {
		            var aiManager = GameManagerBase.GetInstance().GetComponent<AIManager>();
                    aiManager.KillAllEnemies();
		        }
		    }
		}


		/// <summary>
		/// Omitted death models stay null, which sends Die down the base.Die path.
		/// </summary>
		public void SetModels(GameObject _model, GameObject _deathModel = null, GameObject _deathModelLowQuality = null)
		{
			model = _model;
			deathModel = _deathModel;
			deathModelLowQuality = _deathModelLowQuality;
			InitModel();
		}
		/// <summary>
		/// Stops the agent along with the animations, so the NPC does not slide while frozen.
		/// </summary>
		protected override void PauseAnimations()
		{
			base.PauseAnimations();

		    if (navMeshAgent != null)
		    {
		        if (navMeshAgent.enabled)
		        {
		            navMeshAgent.Stop();
		        }
		    }
		}

		protected override void ResumeAnimations()
		{
			base.ResumeAnimations();

            if (navMeshAgent != null)
            {
                if (navMeshAgent.enabled)
                {
                    navMeshAgent.Resume();
                }
            }
		}


		/// <summary>
		/// These are the only two animations PlayAnimation accepts; any other value makes it throw,
		/// so callers should check here first.
		/// </summary>
		public override bool HasAnimation(CharacterAnimations charAnim)
		{
			switch (charAnim)
			{
			case CharacterAnimations.GET_HIT:
			case CharacterAnimations.ENGAGE:
				return true;
			}
			return false;
		}

		public override void PlayAnimation(CharacterAnimations charAnim, float attackSpeed = 1.0f, bool mainHand = true)
		{
			if (animator == null)
			{
				return;
			}
			
			switch (charAnim)
			{
			case CharacterAnimations.GET_HIT:
                if (animator != null)
				{
					animator.SetTrigger(CharController.animationHashes.GetHit);
				}
				break;
			case CharacterAnimations.ENGAGE:
                // Without an engage behaviour component, only the engaged sound plays and no
                // animation trigger is set.
                if (npcEngageBehaviour != null)
                {
                    npcEngageBehaviour.EngageAnimation(animator, CharController.animationHashes.StartMovement);
                }
                else
				{
					GetComponent<Game.Audio.CharacterSounds>().PlayEngagedSound();
				}
				break;
			default:
                throw new System.NotImplementedException("NPCController" +".PlayAnimation (): case missing for " + charAnim.ToString());
			}
		}

		public override void PushBack(Vector3 direction, float distance, float speed = 1)
		{
            // Scales knockback distance per NPC: distance 4 with pushBackScale 0.5 pushes 2.
            base.PushBack(direction, distance * pushBackScale, speed);
        }
	}
}
