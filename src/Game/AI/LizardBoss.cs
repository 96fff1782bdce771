/*
 * Drives a boss that chains dash, lightning and leap attacks. SetupAttacks fetches all three from
 * the NPC attack factory into the combat controller's Attacks array, and SetupBaseFSM registers
 * LizardAttackState and keeps it in a field. The state opens with lightning. After lightning, a
 * close target gets dash (70%) or leap, and a distant one gets leap. Dash always returns to
 * lightning. Leap returns to lightning after one leap in phase 1, or after two in a row otherwise.
 */
using Game.Core.Attacks;
using Game.Core;
using UnityEngine;
using Common.FiniteStateMachine;

namespace Game.AI {

    public class LizardBoss : BossAI {

        public LizardBossLeap leapAttack;
        public LizardBossMultiDash dashAttack;
        public LizardBossLightning lightningAttack;

        private LizardAttackState cur_attacking_state;

        public override void SetupAttacks() {
            base.SetupAttacks();
            dashAttack = (LizardBossMultiDash)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("LizardDasher/MultiDash");
            lightningAttack = (LizardBossLightning)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("LizardMage/LightningNova");
            leapAttack = (LizardBossLeap)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("LizardWarrior/Crush");

            // Slots follow LizardAttackState's Attack enum, whose values index this array: dash 0,
            // lightning 1, leap 2.
            cachedCombatController.Attacks = new BaseAttack[3];
            cachedCombatController.Attacks[0] = dashAttack;
            cachedCombatController.Attacks[1] = lightningAttack;
            cachedCombatController.Attacks[2] = leapAttack;

        }
        protected override void SetupBaseFSM() {
            FSMState<BaseAI, AISTATES> idle = stateMachine.AddState(new IdleState());
            cur_attacking_state = new LizardAttackState();
            FSMState<BaseAI, AISTATES> attack = stateMachine.AddState(cur_attacking_state);
            FSMState<BaseAI, AISTATES> wander = stateMachine.AddState(new WanderState());

            stateMachine.SetInitialState(AISTATES.IDLE);
        }
    }

    public class LizardAttackState : AttackState {

        private enum Attack
        {
            Dash = 0,
            Lightning = 1,
            Leap = 2,
        }

        private Attack curAttack;

        private bool attackStarted;

        private int attacks_performed;

        public override void OnEnter()
        {
            SetAttack(Attack.Lightning);
        }

        private void SetAttack(Attack attack)
        {
            // Resetting attacks_performed here means the leap counter starts at 0 each time leap
            // is chosen.
            attacks_performed = 0;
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

            switch (curAttack)
            {
                case Attack.Dash:
                    if (!key.CombatController.CurrentAttack.IsActive())
                    {
                        SetAttack(Attack.Lightning);
                        StartAttack();
                    }
                    break;
                case Attack.Lightning:
                    if (!key.CombatController.CurrentAttack.IsActive())
                    {
                        // Close means nearer than the dash attack's damageRange; the casts here
                        // assume key is a LizardBoss.
                        if (key.DistanceToTarget() < (key as LizardBoss).dashAttack.damageRange)
                        {
                            // Random.value lies in [0, 1], so about 70% of close-range picks are
                            // dash and 30% are leap.
                            if (Random.value < .7f)
                            {
                                SetAttack(Attack.Dash);
                            }
                            else
                            {
                                SetAttack(Attack.Leap);
                            }
                        }
                        else
                        {
                            SetAttack(Attack.Leap);
                        }
                        StartAttack();
                    }
                    break;
                case Attack.Leap:
                    if (!key.CombatController.CurrentAttack.IsActive())
                    {
                        attacks_performed++;
                        // Example outside phase 1: after the first leap the counter is 1, so leap
                        // is started again without SetAttack; after the second it is 2 and
                        // lightning is chosen. In phase 1 the first leap already switches.
                        if ((key as BossAI).phase == 1 || attacks_performed == 2)
                        {
                            SetAttack(Attack.Lightning);
                        }
                        
                        // Runs on both branches, starting lightning after a switch or repeating
                        // leap otherwise.
                        StartAttack();
                    }
                    break;
            }
        }
    }

}
