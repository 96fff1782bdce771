/*
 * Base for attacks driven by the character's animation events. Setup links an attack to its
 * character and combat controller and subscribes it to animation events, and Teardown unsubscribes
 * it. TryStart marks the attack active, sets the Animator's attack parameters and may start attack
 * movement. UpdateAttack has to be called every frame so the attack ends once AttackDuration has
 * passed. While an attack is active, damage and movement events are routed to the virtual hooks.
 * CreateDamage rolls the damage value, and the range and cone tests support target selection.
 */
namespace Game.Core.Attacks
{
    using Common.EventManagement;
    using Common.Util;
    using UnityEngine;
    using System.Collections.Generic;
    using CodeStage.AntiCheat.ObscuredTypes;

    [System.Serializable]
    public abstract class BaseAttack
    {
        protected CharController charController;
        protected CombatController combatController;

        protected GameObject gameObject;
        protected Transform transform;

        public AttackEndedDelegate onAttackEnded;

        protected bool active;

        public ObscuredFloat damageRange = 0;
        public ObscuredFloat minAttackDamage;
        public ObscuredFloat maxAttackDamage;

        public ObscuredFloat minAttackRange = 0;
        public ObscuredFloat maxAttackRange = 0;

        public ObscuredInt animationIndex = 0;

        public ObscuredFloat pushBackStrength = 0;
        public ObscuredFloat pushBackProbability = 1.0f;

        public ObscuredBool allowRotationWhileActive = true;
        public ObscuredBool allowMovementWhileActive = true;

        public ObscuredBool cancellable = true;
        /// <summary>
        /// TryStart resets this from cancellable on every start, and LockCancel clears it for the
        /// rest of the attack.
        /// </summary>
        private ObscuredBool currentlyCancellable = false;

        public ObscuredFloat attackAnimationLength = 1;
        public ObscuredFloat attackSpeed = 1;
        public ObscuredFloat damageScale = 1;

        public ObscuredFloat attackMovementTotalDistance = 0;

        public DamageType damageType;

        public ObscuredFloat coneAngle = 30;

        public delegate void AttackEndedDelegate(BaseAttack attack);

        protected List<Collider> reuseableList = new List<Collider>(10);

        /// <summary>
        /// Holds the Time.time at which TryStart last succeeded. UpdateAttack measures the elapsed
        /// duration from it.
        /// </summary>
        protected ObscuredFloat lastActivated = 0;
        public AnimationCurve attackMovementCurve;


        protected BaseAttack() {}


        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Gives the attack's length in seconds. For example, a modifier of 0.8 and attackSpeed of
        /// 1.25 gives 1.0 s. It reads combatController, so Setup must have run first.
        /// </summary>
        public float AttackDuration
        {
            get
            {
                return this.combatController.AttackSpeedModifier * this.attackSpeed;
            }
        }

        /// <summary>
        /// Player attacks use the computed duration, while all other attacks use the fixed
        /// attackAnimationLength.
        /// </summary>
        public float AttackAnimationDuration
        {
            get
            {
                if (this.combatController is PlayerCombatController)
                    return this.AttackDuration;
                return this.attackAnimationLength;
            }
        }

        protected abstract void OnAttackHit();

        public virtual bool IsActive()
        {
            return active;
        }
        
        public virtual bool IsRotationLocked()
        {
            return IsActive() && !allowRotationWhileActive;
        }

        /// <summary>
        /// A null character returns early and leaves combatController unset, so later TryStart
        /// calls return false.
        /// </summary>
        public void Setup(CharController character, CombatController combat)
        {
            if (character == null)
                return;

            this.combatController = combat;
            this.charController = character;
            this.charController.RegisterAnimationListener(HandleAnimationEvent);
            this.gameObject = combatController.gameObject;
            this.transform = gameObject.transform;
        }

        /// <summary>
        /// Unsubscribes only when Setup had set a character, and runs the cleanup hook in either
        /// case.
        /// </summary>
        public void Teardown()
        {
            if (this.charController != null)
                this.charController.UnregisterAnimationListener(HandleAnimationEvent);
            OnAttackCleanup();
        }

        /// <returns>True, if the attack was executed successfully, false otherwise.</returns>
        public virtual bool TryStart()
        {
            if (this.combatController == null)
                return false;

            // An attack cannot restart while it is still active. It has to end through
            // UpdateAttack first.
            if (IsActive())
                return false;


            active = true;
            lastActivated = Time.time;
            currentlyCancellable = cancellable;

            ApplyAnimationParameters();
            OnAttackStarted();
            if (this.attackMovementCurve != null)
                charController.StartAttackMovement(this.attackMovementCurve, this.attackMovementTotalDistance, this.AttackAnimationDuration);
            return true;
        }

        protected virtual void ApplyAnimationParameters()
        {
            // Uses the same attackSpeed times modifier product as AttackDuration, so playback
            // speed and timeout stay consistent.
            this.charController.Animator.SetFloat(CharController.animationHashes.AttackSpeed, this.attackSpeed * this.combatController.AttackSpeedModifier);
            this.charController.Animator.SetInteger(CharController.animationHashes.AttackType, this.animationIndex);
            // The trigger is set after the parameters, so the transition it fires sees the new
            // speed and type.
            this.charController.Animator.SetTrigger(CharController.animationHashes.Attack);
        }

        protected virtual void OnAttackStarted()
        {
        }

        protected virtual void OnMovementDisabled()
        {
        }

        protected virtual void OnMovementEnabled()
        {
        }

        /// <summary>
        /// Ends the attack on the first call after lastActivated + AttackDuration. For example, an
        /// attack started at t = 10 with a duration of 1.0 ends at the first call after t = 11.
        /// Checking active first means onAttackEnded fires once per attack.
        /// </summary>
        public virtual void UpdateAttack()
        {
            if (Time.time > lastActivated + AttackDuration)
            {
                if (active)
                    EndAttack();
                active = false;
            }
        }

        protected virtual void EndAttack()
        {
            if (this.onAttackEnded != null)
                this.onAttackEnded(this);
        }

        protected virtual void LockCancel()
        {
            currentlyCancellable = false;
        }

        protected virtual void OnAttackCleanup()
        {}


        /// <summary>
        /// Rolls a uniform value between min and max inclusive, then scales it. A crit multiplies
        /// the scaled value, and the combat controller applies its modifiers last.
        /// </summary>
        public Damage CreateDamage()
        {

            float finalValue = UnityEngine.Random.Range(minAttackDamage, maxAttackDamage);
            
            // Records the roll's position between min and max before scaling. For example, min 10,
            // max 20 and a roll of 15 give 0.5, and a damageScale of 2 then makes the value 30.
            float baseDamage = (finalValue - minAttackDamage) / (maxAttackDamage - minAttackDamage);
            
            finalValue *= damageScale;

            Damage resultDamage = new Damage(finalValue, baseDamage, UnityEngine.Vector3.zero, false, damageType, true, false);
            
            if (RandomUtil.Chance(combatController.CritChance))
            {
                resultDamage.value *= combatController.CritDamage;
                resultDamage.crit = true;
            }

            combatController.ModifyDamage(resultDamage);

            return resultDamage;
        }

        /// <summary>
        /// Events arriving while the attack is inactive are ignored. Only damage and movement
        /// events reach hooks, and all other types fall through.
        /// </summary>
        protected virtual void HandleAnimationEvent(CharacterAnimationEvent e)
        {
            if (!IsActive())
                return;

            switch (e.type)
            {

                case CharacterAnimationEventType.AttackApplyDamage:
                    OnAttackHit();
                    break;
                case CharacterAnimationEventType.DisableMovement:
                    OnMovementDisabled();
                    break;
                case CharacterAnimationEventType.EnableMovement:
                    OnMovementEnabled();
                    break;
                default:
                    break;
            }
        }

        public bool IsCancellable()
        {
            return currentlyCancellable;
        }


        /// <summary>
        /// Uses 3D distance between transforms. Both bounds are inclusive.
        /// </summary>
        public virtual bool IsInRange(Collider other)
        {
            float distToEnemy = Vector3.Distance(transform.position, other.transform.position);

            return distToEnemy <= maxAttackRange && distToEnemy >= minAttackRange;
        }


        /// <summary>
        /// coneAngle is a half-angle measured on the horizontal plane. With 30, targets within 30
        /// degrees either side of forward pass, and a target at exactly 30 does not.
        /// </summary>
        public virtual bool IsInCone(Collider other)
        {
            if (IsInRange(other))
            {
                Vector3 ownPos = transform.position;
                Vector3 otherPos = other.transform.position;
                Vector3 diff = otherPos - ownPos;
                Vector3 ownForward = transform.forward;

                // Flattening both vectors means a height difference does not widen the measured
                // angle.
                diff.y = 0;
                ownForward.y = 0;

                float angle = Vector3.Angle(diff, ownForward);

                if (angle < coneAngle)
                    return true;
            }

            return false;
        }


        /// <summary>
        /// The base attack returns no targets, so an attack needs its own override for this to find
        /// any.
        /// </summary>
        public virtual GameObject[] GetHitTargets()
        {
            return new GameObject[0];
        }

    }
}
