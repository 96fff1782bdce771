using UnityEngine;
using Common.EventManagement;
using Game.Buff;

namespace Game.Core
{
	/// <summary>
	/// The moving, animated body of a hero or an enemy: its model and Animator, its NavMeshAgent,
	/// its buffs, the movement an attack, a hit or a push makes, stuns, and the switches that turn
	/// movement and skill use off and on. The subclasses play the animations.
	/// </summary>
	public abstract class CharController : MonoBehaviour
	{
		/// <summary>The Animator parameter hashes, shared by all characters.</summary>
		public static AnimationHashes animationHashes = new AnimationHashes();

		public GameObject model;
		/// <summary>Where projectiles leave the character; the object's own position without it.</summary>
		public GameObject projectileSpawnAnchor;
		/// <summary>The distance a hit pushes the character back.</summary>
		public float hitMovementDistance = 0.3f;
		public float hitMovementDuration = 0.15f;
		/// <summary>How long the character counts as spawning after its spawn effect starts.</summary>
		public float spawnDuration = 1f;

		protected Animator animator;
		protected NavMeshAgent navMeshAgent;
		protected BuffController buffController;
		protected AnimationListener animationListener;

		/// <summary>The model's scale follows this value (a buff can grow the character).</summary>
		private float targetModelScale = 1f;
		private Vector3 baseModelScale = Vector3.one;

		// Movement and skill use are switched off by counters, so nested disables need as many enables.
		private int movementDisabled;
		private int skillUseDisabled;
		// The floor's rule: skill use off as a whole, apart from the counted disables.
		private bool skillUseForbidden;
		private bool stunned;
		private bool stealthed;
		private float stunEndTime;
		private float spawnEndTime;

		private AnimationCurve movementCurve;
		private Vector3 movementDirection;
		private float movementDistance;
		private float movementDuration;
		private float movementStartTime;
		private float movementDone;

		public Animator Animator
		{
			get { return animator; }
		}

		public NavMeshAgent Agent
		{
			get { return navMeshAgent; }
		}

		public float TargetModelScale
		{
			get { return targetModelScale; }
			set
			{
				targetModelScale = value;
				if (model != null)
				{
					model.transform.localScale = baseModelScale * targetModelScale;
				}
			}
		}

		private void Awake()
		{
			navMeshAgent = GetComponent<NavMeshAgent>();
			buffController = GetComponent<BuffController>();
			if (buffController == null)
			{
				buffController = gameObject.AddComponent<BuffController>();
			}
			if (model != null)
			{
				InitModel();
			}
			OnAwake();
		}

		private void Start()
		{
			// An NPC gets its agent after it is made (NPCModelInfo.AttachNavMeshAgentAndDestroy).
			if (navMeshAgent == null)
			{
				navMeshAgent = GetComponent<NavMeshAgent>();
			}
			OnStart();
		}

		private void Update()
		{
			if (stunned && stunEndTime > 0 && Time.time >= stunEndTime)
			{
				UnStun();
			}
			UpdateMovement();
			OnUpdate();
		}

		protected virtual void OnAwake() {}

		protected virtual void OnStart() {}

		protected virtual void OnUpdate() {}

		/// <summary>
		/// Finds the Animator and the animation listener on the model and makes this character their parent.
		/// </summary>
		protected void InitModel()
		{
			if (model == null)
			{
				return;
			}
			baseModelScale = model.transform.localScale;
			animator = model.GetComponent<Animator>();
			if (animator == null)
			{
				animator = model.GetComponentInChildren<Animator>();
			}
			GameObject listenerObject = animator != null ? animator.gameObject : model;
			animationListener = listenerObject.GetComponent<AnimationListener>();
			if (animationListener == null)
			{
				animationListener = listenerObject.AddComponent<AnimationListener>();
			}
			animationListener.SetParent(this);
		}

		public GameObject GetModel()
		{
			return model;
		}

		public BuffController GetBuffController()
		{
			return buffController;
		}

		public void RegisterAnimationListener(Events.EventDelegate<CharacterAnimationEvent> listener)
		{
			if (animationListener != null)
			{
				animationListener.Dispatcher.AddListener<CharacterAnimationEvent>(listener);
			}
		}

		public void UnregisterAnimationListener(Events.EventDelegate<CharacterAnimationEvent> listener)
		{
			if (animationListener != null)
			{
				animationListener.Dispatcher.RemoveListener<CharacterAnimationEvent>(listener);
			}
		}

		#region Movement and skill use
		public bool IsMovementEnabled()
		{
			return movementDisabled == 0 && !stunned;
		}

		public bool IsSkillUseEnabled()
		{
			return skillUseDisabled == 0 && !stunned && !skillUseForbidden;
		}

		public virtual void EnableMovement()
		{
			if (movementDisabled > 0)
			{
				movementDisabled--;
			}
		}

		public virtual void DisableMovement()
		{
			movementDisabled++;
		}

		public void EnableSkillUse()
		{
			if (skillUseDisabled > 0)
			{
				skillUseDisabled--;
			}
		}

		public void DisableSkillUse()
		{
			skillUseDisabled++;
		}

		/// <summary>
		/// Allows or forbids skill use as a whole (the floor's rule); the counted disables still apply.
		/// </summary>
		public void EnableSkillUse(bool enable)
		{
			skillUseForbidden = !enable;
		}

		/// <summary>
		/// Movement speed factors multiply; the subclasses move and apply them.
		/// </summary>
		public virtual void ModifyMovementSpeed(float movementSpeedFactor) {}

		/// <summary>
		/// Stops the character; with a duration above 0 it ends by itself, else at UnStun.
		/// </summary>
		public virtual void Stun(float duration = 0f)
		{
			if (!stunned)
			{
				stunned = true;
				DisableMovement();
				DisableSkillUse();
				PauseAnimations();
			}
			stunEndTime = duration > 0 ? Time.time + duration : 0;
		}

		public virtual void UnStun()
		{
			if (!stunned)
			{
				return;
			}
			stunned = false;
			stunEndTime = 0;
			EnableMovement();
			EnableSkillUse();
			ResumeAnimations();
		}

		public bool IsStunned()
		{
			return stunned;
		}

		/// <summary>
		/// A stealthed character goes unnoticed by the enemies (their AI asks IsStealthed).
		/// </summary>
		public void Stealth(bool animated)
		{
			stealthed = true;
		}

		public void UnStealth(bool animated)
		{
			stealthed = false;
		}

		public bool IsStealthed()
		{
			return stealthed;
		}

		/// <summary>
		/// Moves the character along its forward direction: the curve (0..1 over the duration)
		/// gives the part of the total distance covered.
		/// </summary>
		public void StartAttackMovement(AnimationCurve curve, float totalDistance, float duration)
		{
			StartCurveMovement(curve, transform.forward, totalDistance, duration);
		}

		/// <summary>A short step back along the hit's direction.</summary>
		public void StartHitMovement(Vector3 direction)
		{
			StartCurveMovement(AnimationCurve.EaseInOut(0, 0, 1, 1), direction, hitMovementDistance, hitMovementDuration);
		}

		public virtual void PushBack(Vector3 direction, float distance, float speed = 1)
		{
			if (speed <= 0)
			{
				speed = 1;
			}
			StartCurveMovement(AnimationCurve.EaseInOut(0, 0, 1, 1), direction, distance, 0.25f / speed);
		}

		private void StartCurveMovement(AnimationCurve curve, Vector3 direction, float distance, float duration)
		{
			direction.y = 0;
			if (curve == null || duration <= 0 || direction == Vector3.zero)
			{
				movementCurve = null;
				return;
			}
			movementCurve = curve;
			movementDirection = direction.normalized;
			movementDistance = distance;
			movementDuration = duration;
			movementStartTime = Time.time;
			movementDone = 0;
		}

		private void UpdateMovement()
		{
			if (movementCurve == null)
			{
				return;
			}
			float t = Mathf.Clamp01((Time.time - movementStartTime) / movementDuration);
			float part = movementCurve.Evaluate(t);
			Vector3 step = movementDirection * movementDistance * (part - movementDone);
			movementDone = part;
			transform.position += step;
			if (t >= 1)
			{
				movementCurve = null;
			}
		}
		#endregion

		#region Animations
		protected virtual void PauseAnimations()
		{
			if (animator != null)
			{
				animator.speed = 0;
			}
		}

		protected virtual void ResumeAnimations()
		{
			if (animator != null)
			{
				animator.speed = 1;
			}
		}

		public abstract bool HasAnimation(CharacterAnimations charAnim);

		public abstract void PlayAnimation(CharacterAnimations charAnim, float attackSpeed = 1.0f, bool mainHand = true);

		/// <summary>
		/// Plays the enemies' spawn effect (the prefab EnemySpawn pools) where the character stands.
		/// </summary>
		public void ShowSpawnEffect()
		{
			spawnEndTime = Time.time + spawnDuration;
			GameObject effect = Common.Util.ResourceUtil.Load<GameObject>("enemy_spawn_effect", false);
			if (effect != null)
			{
				effect.Spawn(transform.position, transform.rotation);
			}
		}

		/// <summary>
		/// True while the spawn effect plays: the character neither thinks nor shields yet.
		/// </summary>
		public bool IsSpawning()
		{
			return Time.time < spawnEndTime;
		}
		#endregion

		#region Death
		/// <summary>
		/// Runs before Die: the character stops moving and casting.
		/// </summary>
		public virtual void BeforeDie()
		{
			movementCurve = null;
			DisableMovement();
			DisableSkillUse();
		}

		public virtual void Die()
		{
			if (animator != null)
			{
				animator.SetBool(animationHashes.Dead, true);
			}
			if (navMeshAgent != null)
			{
				navMeshAgent.enabled = false;
			}
			Collider ownCollider = GetComponent<Collider>();
			if (ownCollider != null)
			{
				ownCollider.enabled = false;
			}
		}
		#endregion
	}
}
