/*
 * A MonoBehaviour base for NPC AI that runs a state machine with idle, attack and wander states,
 * ticked on every third physics step. Awake gets the NPCController and CombatController, builds
 * the machine in IDLE, then calls the subclass's OnAwake. Start registers with AIManager and
 * OnDestroy unregisters. Attack sets the target and enters ATTACK. AttackState closes in and calls
 * PerformAutoAttack, whose animation raises AttackApplyDamage. That event runs AttackCallback,
 * which fires a pooled projectile or, for melee, applies damage through the CombatController.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Core;
using Game.NPC;
using Game.Gameplay;
using Common.FiniteStateMachine;
using Common.ObjectManager;
using Common.EventManagement;
using Common.Util;
using Game.Loot;

namespace Game.AI
{
  public abstract class Base : MonoBehaviour
  {
		/// <summary>
		/// Number of fixed steps per AI tick; FixedUpdate runs the state machine on one step in
		/// this many.
		/// </summary>
		private const int AI_UPDATE_INTERVALS = 3;
		public NPCController NpcController
		{
			get
			{
				return _npcController;
			}
		}
		public FiniteStateMachine<Base, AISTATES> BaseFSM
		{
			get
			{
				return fsm;
			}
		}
		protected NPCController _npcController;
		protected bool _isDead;
		protected CombatController _combatController;
		/// <summary>
		/// Shared with AttackState and AttackCallback; StopAttack sets it to null.
		/// </summary>
		public GameObject target;
		private FiniteStateMachine<Base, AISTATES> fsm;
		private GameObject projectilePrefab;
    public float engageRange;
    public float disengageRange;
    public float wanderDistance = 10.0f;
		private bool suspend;
		protected List<NPCSkill> skills = new List<NPCSkill>();
		/// <summary>
		/// Starts at negative infinity so the first CanAttack check passes at once.
		/// </summary>
		private float prevAttackTime = float.NegativeInfinity;
		private bool canAutoAttack = true;
		private NPCInfo npcInfo;

		// AI Running on interval vars
		private int _updatesTilSync;
		private int _syncRate = AI_UPDATE_INTERVALS;

		public delegate void AIBaseEvent(Base aiBase);
		public event AIBaseEvent OnDestroyAI;

		private void Awake()
		{
			// Integer Random.Range excludes its max, so each NPC starts at 0, 1 or 2 and NPCs tick
			// on different physics steps.
			this._updatesTilSync = Random.Range(0, _syncRate);
			this._npcController = GetComponent<NPCController>();
			// Removed again in OnDestroy, so the controller holds no callback to a destroyed AI.
			this._npcController.RegisterAnimationListener(OnCharacterAnimationEvent);
			this._combatController = GetComponent<CombatController>();
			// All three states must be added before Start picks IDLE, and Transition can only
			// reach states added here.
			this.fsm = new FiniteStateMachine<Base, AISTATES>(this);

			//add all the states
			FSMState<Base, AISTATES> idlestate = fsm.AddState(new IdleState());
			FSMState<Base, AISTATES> attackstate = fsm.AddState(new AttackState());
			FSMState<Base, AISTATES> wanderstate = fsm.AddState(new WanderState());

			//start the fsm with the IDLE STATE
			fsm.Start(AISTATES.IDLE);
			// Runs after the machine exists, so subclass setup can use BaseFSM.
			OnAwake();
		}

    protected virtual void Start()
    {
      AIManager.GetInstance().RegisterAI(this);
    }

    protected void OnCharacterAnimationEvent(CharacterAnimationEvent e)
    {
      switch(e.eventType)
      {
        case CharacterAnimationEventType.AttackApplyDamage:
          {
            AttackCallback();
          }
          break;
      }
    }

		protected virtual void OnDestroy()
		{
			AIManager.GetInstance().UnregisterAI(this);
			_npcController.UnregisterAnimationListener(OnCharacterAnimationEvent);
		}

		private void FixedUpdate()
		{
			// Example: starting at 1, the counter reaches 2 (skip), then 3 (tick), then 6 (tick),
			// so the AI runs on every third step.
			this._updatesTilSync++;
			if (this._updatesTilSync % this._syncRate != 0)
			{
				return;
			}

			// Suspension and stun skip the tick, but the counter above has already moved, so the
			// cadence is kept.
			if(suspend)
				return;
			if (_npcController.IsStunned())
				return;

			fsm.Update();

			OnUpdate();
		}

		protected abstract void OnAwake();
		protected abstract void OnUpdate();
		public abstract void SetAttackState();

		public void Die()
		{
			// Makes death idempotent: loot, OnDestroyAI and the kill event happen only on the
			// first call.
			if (_isDead)
			{
				return;
			}
			_isDead = true;
			fsm.CleanUp();
			LootBehaviour loot = GetComponent<LootBehaviour>();
			if (loot != null)
			{
				loot.SpawnLoot();
			}

			// Listeners run before the kill event goes out; that event carries whatever npcInfo
			// SetNPCInfo last stored and the local player's controller.
			if (OnDestroyAI != null)
			{
				OnDestroyAI(this);
			}

			//Killed a monster

			Events.Instance.Dispatch(new MonsterKillEvent(npcInfo, Common.ObjectManager.ObjectManagerHub.Instance.Players.GetLocalPlayer().GetController()));
		}

		public void AddSkill(NPCSkill skill)
		{
				skills.Add(skill);
		}

		public void SetProjectilePrefab(GameObject go)
		{
			projectilePrefab = go;
			if (projectilePrefab != null)
			{
				// Fills the spawn pool with three instances ahead of the first shot.
				projectilePrefab.PrespawnPools(3);
			}
		}

		public void SetNPCInfo(NPCInfo newNpcInfo)
		{
			npcInfo = newNpcInfo;
		}

		//Skills
		public void UseSkills()
		{
			// Distance is read once per call. Every skill that is off cooldown and whose range
			// covers it fires in the same call. With no target the distance is infinite, so none
			// fire.
			float distance = DistanceToTarget();
			foreach (NPCSkill skill in skills)
			{
        if (skill.GetCurrentCooldown() <= 0)
        {

          if (distance <= skill.GetRange())
          {
            skill.Use(gameObject);
          }
        }
			}
		}

		public float DistanceToTarget()
		{
			return DistanceToGO(target);
		}

		public float DistanceToPlayer()
		{
			return DistanceToGO(this.GetPlayer());
		}

		private float DistanceToGO(GameObject go)
		{
			// A missing object yields infinity, so every range check reads it as out of range.
			if (go == null)
			{
					return Mathf.Infinity;
			}
			return Vector3.Distance(go.transform.position, this.transform.position);
		}

		public void Attack(GameObject target)
		{
			this.target = target;
			fsm.Transition(AISTATES.ATTACK);
			_npcController.PlayAnimation(CharacterAnimations.ENGAGE, 1.0f, true);
		}

		public void StopAttack()
		{
			target = null;
			Idle();
		}

		public void Idle()
		{
			fsm.CleanUp();
		}

		public void Wander()
		{
			fsm.Transition(AISTATES.WANDER);
		}

    public void Pause(bool pause)
    {
      suspend = pause;
    }

		public bool IsAttacking()
		{
			return fsm.GetCurrentState() == AISTATES.ATTACK;
		}

		public bool IsDying()
		{
			return _combatController.Hitpoints <= 0;
		}

		public void Move(Vector3 position)
		{
			_npcController.Move(position);
		}

		public void StopMovement()
		{
			_npcController.StopMovement();
		}

		public bool TargetHasMoved()
		{
			// Uses Unity's approximate Vector3 equality, so the NPC re-paths only when its stored
			// destination no longer matches where the target stands.
			return _npcController.GetMovmentTarget() != target.transform.position;
		}

		public bool IsMoving()
		{
			return _npcController.IsMoving();
		}

		public float GetAttackRange()
		{
			return _combatController.AttackRadius;
		}

    public bool PlayerIsStealthed()
    {
      return this.GetPlayerController().IsStealthed();
    }

		public bool AttackConditionsMet()
		{
      return DistanceToPlayer() <= engageRange && !PlayerIsStealthed();
		}

		public bool TargetIsInRange()
		{
      return DistanceToTarget() <= _combatController.AttackRadius;
		}

		public bool CanAttack()
		{
			// Example: AttackSpeed 1.5 and the last attack at 10 s give true from 11.5 s on, and
			// only while PauseAttack has not set canAutoAttack to false.
			return Time.time - prevAttackTime >= _combatController.AttackSpeed && canAutoAttack;
		}

		public bool PauseAttack(bool pause = true)
		{
			// Returns the new value of canAutoAttack, so pausing returns false.
			return canAutoAttack = !pause;
		}

		public void PerformAutoAttack()
		{
			// The cooldown starts when the swing animation starts, not when its damage lands.
			prevAttackTime = Time.time; //Start next attack timer

			this.transform.LookAt(target.transform.position); //Look at the target

			_npcController.PlayAnimation(CharacterAnimations.ATTACK, 1.0f, true);
		}

		/// <summary>
		/// Driven by the AttackApplyDamage animation event, so the hit lands at a point in the
		/// animation and not when the attack began.
		/// </summary>
		public void AttackCallback()
		{
			// If attack callback happens after dying of killing the target, stop attacking
			if (target == null)
			{
				StopAttack();
				return;
			}

			if (projectilePrefab != null)
			{
				Vector3 spawn;
				if (_npcController.projectileSpawnAnchor != null)
				{
					spawn = _npcController.projectileSpawnAnchor.transform.position;
				}
				else
				{
					spawn = this.transform.position;
				}

				// Aims 1.5 units above the target's pivot.
				Vector3 heading = (target.transform.position + new Vector3(0, 1.5f, 0)) - spawn;

				GameObject projectile = projectilePrefab.Spawn(spawn, Quaternion.LookRotation(heading));
				projectile.SetLayerRecursively(0);
				Missile missile = projectile.GetComponent<Missile>() as Missile;
				if (missile != null)
				{
					// Gives the missile no target object, only this NPC as its source; the damage
					// is computed now, at spawn.
					missile.SetTarget(null, this.gameObject);
					missile.SetDamage(_combatController.CalculateDamage());
				}
				else
				{
					Logger.Log(string.Concat("Projectile'", (projectile as GameObject).name, "' does not have a missile component."));
				}
			}
			else
			{
				// Melee checks range again when the hit lands. A target that has moved out of
				// reach ends the attack, and StopAttack clears the target.
				if (DistanceToTarget() <= GetAttackRange())
				{
					CombatController targetComb = target.GetComponent<CombatController>();
					if (targetComb != null)
					{
						_combatController.AutoAttack(targetComb);
					}
					else
					{
						Logger.Log(string.Concat("State Based AI: The target", target.name, " does not have a CombatController."));
					}
				}
				else
				{
					StopAttack();
				}
			}
		}

		//////////////////////////////////////////////////////////////////////States//////////////////////////////////////////////////////////////////////
		private sealed class AttackState : FSMState<Base,AISTATES>
		{
			public override AISTATES State
			{
				get
				{
					return AISTATES.ATTACK;
				}
			}
			public override void OnEnter()
			{
				// Needs target to be set first, as Attack does before it transitions.
				owner.Move(owner.target.transform.position);
			}
			public override void Update()
			{
				if(owner.target == null)
				{
					// With the target gone, the machine goes back to the state it was in before
					// ATTACK.
					stateMachine.ReturnToPreviousState();
					return;
				}
				else
				{
					if (owner.TargetIsInRange())
					{
						owner.StopMovement();

						if(owner.CanAttack())
						{
							owner.PerformAutoAttack();
						}
					}
					else
					{
						// Re-issues Move only when the target has moved or the NPC has stopped,
						// and not on every tick.
						if (owner.TargetHasMoved() || !owner.IsMoving())
						{
							owner.Move(owner.target.transform.position);
						}
					}
				}
			}
      public override void OnExit()
      {
      }
		}
		private sealed class IdleState : FSMState<Base,AISTATES>
		{
			public override AISTATES State
			{
				get
				{
					return AISTATES.IDLE;
				}
			}
		}
		private sealed class WanderState : FSMState<Base,AISTATES>
		{
			public override AISTATES State
			{
				get
				{
					return AISTATES.WANDER;
				}
			}
			private Vector3 RandomNavSphere(float dist) 
			{
				// Picks a random point within dist of the NPC, then samples the navmesh within
				// dist of it, using area mask 1.
				Vector3 randDirection = Random.insideUnitSphere * dist;
					randDirection += owner.transform.position;
					NavMeshHit navHit;
				
				if(NavMesh.SamplePosition(randDirection,out navHit,dist,1))
				{
					return navHit.position;
				}
				else
				{
					// Vector3.zero marks a failed sample, so a real navmesh hit at the world
					// origin is treated as a failure too.
					return Vector3.zero;
				}
			
			}
			private Vector3 randPosition = new Vector3();
			private Transform target;
			private void PickNewMoveTarget()
			{
				randPosition = RandomNavSphere(owner.wanderDistance);
				if (randPosition != Vector3.zero)
					owner.Move(randPosition);
				else
					randPosition = owner.transform.position;
			}
			public override void OnEnter()
			{
				PickNewMoveTarget();
			}
			public override void Update()
			{
				if (target == null)
				{
					target = owner.transform;
				}
				Vector3 position = target.position;
				// A squared distance of 0.25 is 0.5 units; reaching the goal picks the next wander
				// point.
				if ((position - randPosition).sqrMagnitude <= .25f) //0.5ish unit distance needed
				{
					PickNewMoveTarget();
				}
			}
		}
	}
}
