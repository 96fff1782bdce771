/*
 * Drives a boss that cycles through three attacks. SetupAttacks fetches melee, whirl and
 * carpet-bomb attacks from the NPC attack factory into the combat controller's Attacks array, and
 * SetupBaseFSM registers FrostQueenAttackState as the attack state. That state opens on melee,
 * chasing and striking the target. After ten scaled seconds it switches to carpet bomb in phase 1
 * and to whirl otherwise. Whirl hands over to carpet bomb, which returns to melee.
 */
using Game.Core.Attacks;
using Game.Core;
using UnityEngine;
using Common.FiniteStateMachine;

namespace Game.AI {

    public class FrostQueenBoss : BossAI {
        public CarpetBombAttack carpetBomb;
        public BaseAttack melee;
        public BaseAttack whirl;
        protected override void SetPhaseThresholds() {
            // Replaces the inherited phase2Threshold with 0.6; the attack state below reads only
            // the phase field.
            phase2Threshold = 0.6f;
        }

        public override void SetupAttacks() {
            base.SetupAttacks();
            carpetBomb = (CarpetBombAttack)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("Projectile/BigRockBomb");
            carpetBomb.projectilePrefab = Resources.Load<GameObject>("Projectile/BigRock");

            melee = (BaseAttack)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("Melee/BigRockAttack");
            whirl = (BaseAttack)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("Melee/WhirlAttack");

            // Slot order must match FrostQueenAttackState's Attack enum, whose values index this
            // array: melee 0, whirl 1, carpet bomb 2.
            cachedCombatController.Attacks = new BaseAttack[3];
            cachedCombatController.Attacks[0] = melee;
            cachedCombatController.Attacks[1] = whirl;
            cachedCombatController.Attacks[2] = carpetBomb;

        }

        protected override void SetupBaseFSM() {
            FSMState<BaseAI, AISTATES> idle = stateMachine.AddState(new IdleState());
            FSMState<BaseAI, AISTATES> attack = stateMachine.AddState(new FrostQueenAttackState());
            FSMState<BaseAI, AISTATES> wander = stateMachine.AddState(new WanderState());
            
            stateMachine.SetInitialState(AISTATES.IDLE);
        }
    }

    public class FrostQueenAttackState : AttackState {

        private enum Attack
        {
            Melee=0,
            Whirl=1,
            CarpetBomb=2
        }

        private Attack curAttack;

        private float attackTimer;

        /// <summary>
        /// Seconds of scaled time the melee phase may last before the boss moves on to carpet bomb
        /// or whirl.
        /// </summary>
        private float puntTime = 10.0f;

        private bool attackStarted;

        public override void OnEnter()
        {
            SetAttack(Attack.Melee);
        }

        /// <summary>
        /// Every switch goes through here, so attackTimer measures time in the current attack only;
        /// the attack is only queued here and is started by StartAttack.
        /// </summary>
        private void SetAttack(Attack attack)
        {
            attackTimer = 0;
            attackStarted = false;
            curAttack = attack;
            key.CombatController.QueueAttackIfNoneActive(key.CombatController.Attacks[(int)curAttack]);
        }

        private void StartAttack()
        {
            BaseAttack[] atks = key.CombatController.Attacks;
            key.StartAttack(atks[(int)curAttack]);
            attackStarted = true;
        }

        public override void OnUpdate()
        {
            if (key.target == null)
            {
                stateMachine.RevertToPrevious();
                return;
            }

            Vector3 targetPos = key.target.transform.position;
            Vector3 pos = key.transform.position;

            //direction to target
            Vector3 dir = targetPos - pos;

            // The timer grows by frame time times UpdateInterval; with a deltaTime of 0.02 and an
            // interval of 1, melee hands over after 500 updates.
            attackTimer += Time.deltaTime * key.UpdateInterval;

            switch (curAttack)
            {

                case Attack.Melee:
                    // The handover waits for the current attack to finish, so a melee swing in
                    // progress is never cut off by the timer.
                    if (!key.CombatController.CurrentAttack.IsActive() && attackTimer >= puntTime)
                    {
                        key.StopMovement();

                        // This cast requires key to be a FrostQueenBoss; on any other owner it
                        // yields null and the access throws.
                        if ((key as FrostQueenBoss).phase == 1)
                        {
                            SetAttack(Attack.CarpetBomb);
                        }
                        else
                        {
                            SetAttack(Attack.Whirl);
                        }
                        StartAttack();
                    }
                    else if (key.DistanceToTarget() >= (key as FrostQueenBoss).melee.maxAttackRange)
                    {
                        // The boss chases during an attack only if that attack allows movement,
                        // and Move is reissued only when the target moved or the boss stopped.
                        if (!key.CombatController.CurrentAttack.IsActive() || key.CombatController.CurrentAttack.allowMovementWhileActive)
                        {
                            if (key.TargetHasMoved() || !key.IsMoving())
                            {
                                key.Move(key.target.transform.position);
                            }
                        }
                    }
                    else
                    {
                        key.StopMovement();
                        key.SetTurnTarget(dir);
                        if (key.CanAttack())
                        {
                            // Melee starts only when the target is in range, CanAttack allows it,
                            // and the target's collider lies inside the attack cone.
                            if ((key as FrostQueenBoss).melee.IsInCone(key.target.collider))
                            {
                                StartAttack();
                            }
                        }
                    }
                    break;
                case Attack.Whirl:
                    if (key.TargetHasMoved() || !key.IsMoving())
                    {
                        key.Move(key.target.transform.position);
                    }
                    if (!key.CombatController.CurrentAttack.IsActive())
                    {
                        // Whirl ends once it is inactive and the timer exceeds whirl.attackSpeed,
                        // and carpet bomb starts at once.
                        if (attackTimer > (key as FrostQueenBoss).whirl.attackSpeed)
                        {
                            SetAttack(Attack.CarpetBomb);
                            StartAttack();
                        }
                    }
                    break;
                case Attack.CarpetBomb:
                    if (!key.CombatController.CurrentAttack.IsActive())
                    {
                        // Melee is only queued here; the melee case starts it once the target is
                        // in range and in the cone.
                        SetAttack(Attack.Melee);
                    }
                    break;


            }
        }
    }

}
