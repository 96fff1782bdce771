/*
 * Base component for NPC AI. Awake caches the NPC and combat controllers, creates the state
 * machine, runs AddRequiredSkills, registers idle, attack and wander states, and finally calls
 * OnAwake. Update ticks the state machine and OnUpdate only once every frameCount frames. Steer
 * runs every frame, turning the body either toward a turn target set during that tick or along the
 * NavMeshAgent's desired velocity, and bending around nearby tagged colliders. The states call
 * back into the range checks, attack queries and movement commands here. Start and OnDestroy
 * register and unregister with the AIManager when one exists.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.FiniteStateMachine;
using Common.Util;
using Game.NPC;
using Game.Util;

namespace Game.AI {
    public abstract class BaseAI : MonoBehaviour {
        public delegate void AIBaseEvent (BaseAI aiBase);
        public event AIBaseEvent AIBaseEventHandler;

    	/// <summary>
    	/// Set once in Awake from the same GameObject; methods here use it directly, so an
    	/// NPCController component must be present.
    	/// </summary>
    	protected Core.NPCController cachedNpcController;
    	/// <summary>
    	/// Set by Die and never cleared here, so any later Die call returns at once.
    	/// </summary>
    	protected bool isDead = false;
    	protected Core.CombatController cachedCombatController;
        /// <summary>
        /// Compared with the distance to the player object in AttackConditionsMet.
        /// </summary>
        public float engageRange;
        public float disengageRange;
        /// <summary>
        /// Set by Attack and cleared by StopAttack. A destroyed target compares equal to null
        /// through Unity's overloaded operator, which AttackState and DistanceToGO rely on.
        /// </summary>
        public GameObject target;
        protected FiniteStateMachine<BaseAI, AISTATES> stateMachine;

        // SKILLS
        protected List<NPCSkill> skillList = new List<NPCSkill>();

        // THINGS USED TO CONFIGURE AI BEHAVIOUR
        public float wanderDistance = 10f;
        /// <summary>
        /// When true, Steer scans ahead each frame and bends the heading away from the nearest
        /// collider on a collision course.
        /// </summary>
        public bool avoidOthersWhileSteering = true;

        private bool paused = false;
        private NPCInfo npcInfo;
        /// <summary>
        /// Per-instance frame counter that Update uses to decide which frames run the AI tick.
        /// </summary>
        private int tempCounterForSlowAi;

        /// <summary>
        /// Cached properties
        /// </summary>        
        public Core.NPCController NpcController {
            get{return cachedNpcController;}
        }
        public Core.CombatController CombatController {
            get{return cachedCombatController;}
        }

        public List<NPCSkill> Skills {
            get {
                return skillList;
            }
        }

        public FiniteStateMachine<BaseAI, AISTATES> BaseFSM {
            get {
                return stateMachine;
            }
        }

        public bool Paused {
            get {return paused;}
        }

        public NPCInfo NpcInfo {
            get {
                return npcInfo;
            }
        }
        /// <summary>
        /// Number of frames between AI ticks, as used by Update.
        /// </summary>
        public int UpdateInterval {
            get {
                return frameCount;
            }
        }

        /// <summary>
        /// Negative infinity makes the elapsed-time check in CanAttack pass before the first
        /// attack.
        /// </summary>
        private float _lastAttack = float.NegativeInfinity;
        /// <summary>
        /// Cleared by PauseAttack so that CanAttack stops allowing new attacks.
        /// </summary>
        private bool _autoAttack = true;
        private int frameCount = 5;

        private void Awake () {
            // used to create offset for slower updates so that not every AI is executed on the same frame
            tempCounterForSlowAi = UnityEngine.Random.Range(0, frameCount);
            cachedNpcController = GetComponent<Core.NPCController>();
            cachedCombatController = GetComponent<Core.CombatController>();
            // The state machine must exist before SetupBaseFSM adds states, and OnAwake runs last
            // so subclasses find skills and states already in place.
            stateMachine = new FiniteStateMachine<BaseAI, AISTATES>(this);
            AddRequiredSkills();
            SetupBaseFSM();
            OnAwake();
        }

        /// <summary>
        /// Registers the states this AI can enter; an override that skips the base call registers
        /// none of these.
        /// </summary>
        protected virtual void SetupBaseFSM() {
            //Setup all states known and allowed for this AI
            FSMState<BaseAI, AISTATES> startState = stateMachine.AddState(new IdleState());
            FSMState<BaseAI, AISTATES> atkState = stateMachine.AddState(new AttackState());
            FSMState<BaseAI, AISTATES> wanderState = stateMachine.AddState(new WanderState());

            stateMachine.SetInitialState(AISTATES.IDLE);
        }

        /*
         * Template method that is called once the BaseAI has been configured
         * Use this to add attacks etc
         */
        public virtual void SetupAttacks() {
        }

        protected virtual void AddRequiredSkills() {
        }

        /*
         * Template method for inheriting classes after Awake is done
         */
        protected abstract void OnAwake ();

        public abstract void SetAttackState();

        /*
         * Unity event calls
         */
        protected virtual void Start () {
            AIManager aiManager = AIManager.GetInstance();
            if (aiManager != null) aiManager.RegisterAI(this);
            else {
                Common.Util.Logger.LogWarning("No AIManagerPresent", Common.Util.LoggerCategory.NO_CATEGORY);
            }
        }

        protected virtual void OnDestroy () {
            AIManager aiManager = AIManager.GetInstance();
            if (aiManager != null) aiManager.UnregisterAI(this);
            else {
                Common.Util.Logger.LogWarning("No AIManagerPresent", Common.Util.LoggerCategory.NO_CATEGORY);
            }
        }
        // CHANGE THIS IF YOU ARE MANAGING YOUR AI DIFFERENTLY!!

        protected virtual void Update () {
            // With frameCount 5, counters 4, 9 and 14 miss while 5, 10 and 15 tick, so the state
            // machine runs once per five frames.
            tempCounterForSlowAi += 1;
            if (tempCounterForSlowAi % frameCount == 0) {
                // Cleared before the state runs, so a turn target lasts only while the active
                // state keeps setting it; between ticks, the last value keeps driving the turn.
                turnTarget = Vector3.zero;
                // Paused, stunned or spawning NPCs skip thinking, but Steer below still runs.
                if (!paused && !cachedNpcController.IsStunned() && !cachedNpcController.IsSpawning()) {
                    stateMachine.Update();
                    OnUpdate();
                }
            }
            Steer();
        }


        protected abstract void OnUpdate();
        

        //
        // Turning stuff
        //
        protected Vector3 turnTarget = Vector3.zero;
        /// <summary>
        /// Vector3.zero marks "no turn target". Passing null sets it, and Steer then faces the
        /// movement direction instead.
        /// </summary>
        public void SetTurnTarget(Vector3? direction){
            if(!direction.HasValue) turnTarget = Vector3.zero;
            else turnTarget = direction.Value;
        }

        /// <summary>
        /// Buffers reused for the avoidance scan, so the lists are not recreated each frame.
        /// </summary>
        protected List<Collider> nearbyColliders = new List<Collider>(10);
        private List<Collider> onCollisionCourse = new List<Collider>(10);
        /// <summary>
        /// Extra yaw added to the path heading for avoidance. It decays every frame and is pushed
        /// toward an avoidance angle when something lies ahead.
        /// </summary>
        protected float angularVelocity = 0;
        protected void Steer(){
            if(!cachedNpcController.IsMovementEnabled()) return;
            Vector3 curFacing = transform.forward;
            // Decays to 1% per second of elapsed time at any frame rate; at dt 0.02 the factor is
            // about 0.912.
            angularVelocity = angularVelocity * Mathf.Pow(0.01f, Time.deltaTime);

            //
            // Decided whether we want to keep on rotating towards our target point
            // or to instead look towards our direction of movement
            //
            if (turnTarget != Vector3.zero) {
                //Rotate towards turnTarget
                if(!cachedCombatController.CurrentAttack.IsRotationLocked()){
                    // Turns by at most GetTurnSpeed times dt degrees, keeping the sign of the
                    // angle. With speed 180, dt 0.1 and 40 degrees remaining, it turns 18.
                    float angle = MathUtil.SignedAngle(MathUtil.FlattenToXZ(curFacing), MathUtil.FlattenToXZ(turnTarget));
                    float angleToTurn = Mathf.Min(GetTurnSpeed() * Time.deltaTime, Mathf.Abs (angle)) * Mathf.Sign(angle);
                    transform.Rotate(new Vector3(0, angleToTurn, 0));
                }
                // Facing a turn target skips movement steering entirely, so the agent's velocity
                // and speed are left as they are this frame.
                return;
            } else {
                //Don't interrupt attacks if we're not moving
                if (cachedCombatController.CurrentAttack.IsActive ()) {
                    // An active attack that forbids movement leaves the facing and the agent's
                    // velocity untouched.
                    if (!cachedCombatController.CurrentAttack.allowMovementWhileActive) {
                        return;
                    }
                }
            }

            //Rotate towards forward motion
            NavMeshAgent agent = cachedNpcController.Agent;
            if (agent.desiredVelocity != Vector3.zero) {
                Transform cachedTransform = cachedNpcController.transform;
                Vector3 cachedPosition = cachedTransform.position;

                //Adjust move speed based on angle of forward motion to facing
                float speed = Mathf.Lerp(0.1f, 1, Mathf.Clamp01(cachedNpcController.angleToSpeed.Evaluate(1 - Vector3.Dot(agent.desiredVelocity.normalized, curFacing.normalized)))) * cachedNpcController.BaseMovementSpeed * cachedNpcController.MovementSpeedScaleFactor;

                // Velocity follows the current facing, so the body moves only where it faces and
                // the rotation below does the steering.
                Vector3 curVelocity = curFacing * agent.desiredVelocity.magnitude; //Use the speed from the next target point, but not the direction from the current position

                //Get signed angle to target position (or in our case, turn token, which is velocity forward)
                float angleToTarget = -MathUtil.SignedAngle(MathUtil.FlattenToXZ( (agent.steeringTarget - cachedPosition).normalized ), MathUtil.FlattenToXZ( curVelocity.normalized ));

                if (avoidOthersWhileSteering) {
                    float lookAhead = 35;
                    float radius = 5;
                    // Sweeps a 5-unit radius 35 units ahead; the loop below keeps only
                    // enemy-tagged colliders other than this NPC's own.
                    TargetHelper.GetCollidersAroundPositionRadiusSwept(nearbyColliders, radius, lookAhead, cachedTransform, "NPC");
                    
                    onCollisionCourse.Clear();
                    for (int i = 0; i < nearbyColliders.Count; i++) {
                        var other = nearbyColliders[i];
                        if (other.CompareTag(Common.Util.Constants.ENEMY_TAG)) {
                            if (other != collider) {
                                onCollisionCourse.Add(other);
                            }
                        }
                    }

                    if (onCollisionCourse.Count > 0) {
                        //Find nearest collider
                        Collider nearestOnCollisionCourse = null;
                        // The collider with the nearest centre is the one to avoid.
                        float dst = Mathf.Infinity;
                        for (int i = 0; i < onCollisionCourse.Count; i++) {
                            Collider oCCI = onCollisionCourse[i];
                            float potentialDst = Vector3.Distance (cachedPosition, oCCI.transform.position);
                            if (potentialDst < dst) {
                                dst = potentialDst;
                                nearestOnCollisionCourse = oCCI;
                            }
                        }
                        Vector3 diffFromCenter = (nearestOnCollisionCourse.transform.position - cachedPosition);
                        float angleToTargetUnsigned = MathUtil.SignedAngle(MathUtil.FlattenToXZ( curFacing ).normalized, MathUtil.FlattenToXZ( diffFromCenter ).normalized);
                        
                        // Arc length per degree at the obstacle's distance; at 10 units this is
                        // about 0.1745.
                        float circumference = diffFromCenter.magnitude * 2 * Mathf.PI / 360; //so the radians = distance at distance 1
                        float width = TargetHelper.GetColliderRadius(collider, 0);
                        float theirWidth = TargetHelper.GetColliderRadius(nearestOnCollisionCourse, 0);
                        // Combined diameters expressed as degrees at that distance: radii 1 and 1
                        // at 10 units give 4 / 0.1745, about 22.9.
                        float playerRadiansWidth = (width + theirWidth) * 2 / circumference;
                        float pathA = angleToTargetUnsigned - playerRadiansWidth * Mathf.Sign(angleToTargetUnsigned);
                        float pathB = angleToTargetUnsigned + playerRadiansWidth * Mathf.Sign(angleToTargetUnsigned);
                        float targetTheta;

                        //Always avoid to the right
                        targetTheta = angleToTargetUnsigned - playerRadiansWidth * Mathf.Sign (angleToTargetUnsigned);
                        // The obstacle's angle is shifted toward the facing by that span (an
                        // obstacle at 30 with span 22.9 gives 7.1), then measured against the path
                        // heading.
                        float offsetTheta = targetTheta - angleToTarget;
                        float offsetThetaDiff = offsetTheta - angularVelocity;
                        // Limits the change to 180 degrees per second, so at dt 0.02
                        // angularVelocity moves at most 3.6 degrees toward the goal.
                        offsetThetaDiff = Mathf.Min (Mathf.Abs (offsetThetaDiff), (Time.deltaTime * 180)) * Mathf.Sign (offsetThetaDiff);
                        angularVelocity += offsetThetaDiff;
                    }
                }

                // The avoidance yaw is added to the path angle before the per-frame clamp to the
                // agent's angularSpeed.
                angleToTarget += angularVelocity;

                //Clamp it so it doesn't rotate too quickly
                angleToTarget = Mathf.Min(Mathf.Abs(angleToTarget), agent.angularSpeed * Time.deltaTime) * Mathf.Sign(angleToTarget);
                cachedTransform.Rotate(0, angleToTarget, 0, Space.World);
                
                // Overrides the agent's own motion each frame with the facing-aligned velocity and
                // the angle-scaled speed.
                agent.velocity = curVelocity;
                agent.speed = speed;
            }
        }

    	/// <summary>
    	/// Only the first call acts. It moves the state machine to its default state, spawns loot
    	/// if a LootBehaviour is present, raises AIBaseEventHandler and dispatches a kill event
    	/// carrying the player's position.
    	/// </summary>
    	public void Die() {
            if (isDead) { //For some reason the animation event is sometimes called multiple times
    			return;
    		}
    		isDead = true;
            stateMachine.TransitionToDefault();

            //spawn loot
            Loot.LootBehaviour lootBehaviour = this.GetComponent<Loot.LootBehaviour>();
            if (lootBehaviour != null) {
                lootBehaviour.SpawnLoot();
            }

            if (AIBaseEventHandler != null) {
                AIBaseEventHandler(this);
            }

            Common.EventManagement.Events.Instance.Dispatch(new Common.EventManagement.MonsterKillEvent(this.gameObject, npcInfo, this.GetPlayerObject().transform.position));
    	}

        public void AddSkill(NPCSkill skill) {
            skillList.Add(skill);
        }

        /// <summary>
        /// Matches the exact runtime type of each skill's effect, not subclasses, and returns the
        /// first match or null.
        /// </summary>
        public NPCSkill GetSkill(System.Type skillClass) {
            foreach (NPCSkill skill in this.skillList) {
                if (skill.GetEffect().GetType() == skillClass) return skill;
            }
            return null;
        }

        public virtual void SetNPCInfo(NPCInfo newNpcInfo) {
            npcInfo = newNpcInfo;
        }

        /// <summary>
        /// Fires every skill that is off cooldown and within its max range of the target. With no
        /// target the distance is infinite, so range checks fail.
        /// </summary>
        public void UseSkills() {
            float distance = DistanceToTarget();
            for (int i = 0; i < skillList.Count; i++) {
                NPCSkill ncpSkill = skillList[i];
                if (ncpSkill.GetCooldownRemaining() <= 0f) {
                    if (distance <= ncpSkill.GetMaxRange()) {
                        ncpSkill.TryActivate(gameObject);
                    }
                }
            }
        }

        public float DistanceToTarget() {
            return DistanceToGO(this.target); 
        }

        public float DistanceToPlayer() {
            return DistanceToGO(this.GetPlayerObject());
        }

        public float GetTurnSpeed() {
            return cachedNpcController.TurnSpeed;
        }

        /// <summary>
        /// A null or destroyed object gives infinity, so range checks fail rather than throw.
        /// </summary>
        private float DistanceToGO(GameObject go) {
            if (go != null) return Vector3.Distance(go.transform.position, this.transform.position);
            return Mathf.Infinity;
        }

        public virtual void Attack(GameObject target) {
            // The target is set before the state change so that AttackState.OnEnter can read its
            // position.
            this.target = target;
            AISTATES attackSuccesful = stateMachine.ChangeState(AISTATES.ATTACK);
            cachedNpcController.PlayAnimation(Core.CharacterAnimations.ENGAGE, 1f, true);
        }

        public void StopAttack() {
            target = null;
            Idle();
        }

        public void Idle() {
            stateMachine.TransitionToDefault();
        }

        public void Wander() {
            AISTATES wanderAreaSuccesful = stateMachine.ChangeState(AISTATES.WANDER);
        }

        /// <summary>
        /// Unpausing does not restart movement; the next AI tick issues new moves.
        /// </summary>
        public void Pause (bool pause) {
            paused = pause;
            if (pause) {
                StopMovement();
            }
        }

        public bool IsAttacking () {
            return stateMachine.GetCurrentState() == AISTATES.ATTACK;
        }

        public bool IsDying () {
            return cachedCombatController.Hitpoints <= 0f;
        }

        public void Move (Vector3 position) {
            cachedNpcController.Move(position);
        }

        public void StopMovement () {
            cachedNpcController.StopMovement();
        }

        public bool TargetHasMoved () {
            // Unity's Vector3 inequality ignores only tiny differences, so any real move of the
            // target counts. The target must not be null here.
            return cachedNpcController.GetMovmentTarget() != target.transform.position;
        }

        public bool IsMoving () {
            return cachedNpcController.IsMoving();
        }

        /// <summary>
        /// Largest maxAttackRange among attacks whose IsInRange accepts the target's collider, or 0
        /// without a target, a combat controller or a matching attack. Attacks of 2 and 6 with only
        /// the second in range give 6.
        /// </summary>
        public float GetAttackRange() {
            float maxRange = 0;
            if (target == null || cachedCombatController == null) return maxRange;
            Collider targetCollider = target.collider;

            foreach (Core.Attacks.BaseAttack attacks in cachedCombatController.Attacks) {
                if (attacks.IsInRange(targetCollider)) maxRange = Mathf.Max (maxRange, attacks.maxAttackRange);
            }
            return maxRange;
        }

        /// <summary>
        /// Builds a new list on each call holding the attacks whose cone contains the target's
        /// collider; it is empty when there is no target.
        /// </summary>
        public List<Core.Attacks.BaseAttack> GetApplicableAttacks() {
            List<Core.Attacks.BaseAttack> toReturn = new List<Core.Attacks.BaseAttack>();
            if (target == null || cachedCombatController == null) return toReturn;
            Collider targetCollider = target.collider;

            foreach (Core.Attacks.BaseAttack attack in cachedCombatController.Attacks) {
                if (attack.IsInCone(targetCollider)) {
                    toReturn.Add(attack);
                }
            }
            return toReturn;
        }

        public bool PlayerIsStealthed() {
            return this.GetPlayerController().IsStealthed();
        }

        /// <summary>
        /// Measures against the player object, not the current target.
        /// </summary>
        public virtual bool AttackConditionsMet() {
            return (DistanceToPlayer() <= this.engageRange && !PlayerIsStealthed());
        }

        /// <summary>
        /// When no attack is in range, GetAttackRange gives 0, so this holds only at zero distance.
        /// </summary>
        public bool TargetIsInRange() {
            return DistanceToTarget() <= GetAttackRange();
        }

        /// <summary>
        /// An attack started at 10s with a current attack duration of 1.5 allows the next one from
        /// 11.5s, provided that attack is not active and auto-attack is on.
        /// </summary>
        public bool CanAttack() {
            return (Time.time - _lastAttack >= cachedCombatController.CurrentAttack.AttackDuration && 
                !cachedCombatController.CurrentAttack.IsActive() && _autoAttack);
        }

        /// <summary>
        /// Returns the new auto-attack flag, which is the negation of pause.
        /// </summary>
        public bool PauseAttack(bool pause = true) {
            return _autoAttack = !pause;
        }

        public void StartAttack(Core.Attacks.BaseAttack a) {
            // Stamped before starting so that CanAttack measures from this moment.
            _lastAttack = Time.time;
            cachedCombatController.StartAttack(a);
        }

        //
        // Template methods
        //

        public virtual void OnTakeDamage(Core.Damage dmg) {
            
        }
    }
}
