using UnityEngine;
using Game.Core.Attacks;
using Common.FiniteStateMachine;
using Common.Util;

namespace Game.AI {
    /// <summary>
    /// Basic npc with a wander state and attack state
    /// </summary>
    public class Orc : FSMBase<AISTATES> {

        private const string LOG = "[Orc]";

        public GameObject projectilePrefab;

        /// <summary>
        /// Setup FSMS, default Wander, Idle, and Attack states assumed
        /// </summary>
        protected override void SetupFSM() {
            // States are registered on stateMachine2: Idle, Wander and Attack, starting in Idle.
            FSMState<BaseAI, AISTATES> idle = stateMachine2.AddState(new DefaultIdleState());
            FSMState<BaseAI, AISTATES> wander = stateMachine2.AddState(new DefaultWanderState());
            FSMState<BaseAI, AISTATES> attack = stateMachine2.AddState(new DefaultAttackState());
            stateMachine2.SetInitialState(AISTATES.IDLE);
        }

        /// <summary>
        /// Loads from NPCInfo:
        /// - Projectile prefab
        /// </summary>
        public override void SetNPCInfo(Game.NPC.NPCInfo newNpcInfo) {
            base.SetNPCInfo(newNpcInfo);
            // A null or empty projectile leaves projectilePrefab unchanged, so any earlier value
            // is kept.
            if (newNpcInfo.projectile != null) {
                if (newNpcInfo.projectile != string.Empty) {
                    projectilePrefab = ResourceUtil.Load<GameObject>(newNpcInfo.projectile, false);
                }
            }
        }

        public override void SetAttackState() {
            AISTATES curstate = stateMachine2.ChangeState(AISTATES.ATTACK);
        }

        /// <summary>
        /// This method create melee or ranged attack depending on whether 
        /// a projectile was loaded create, then assign them to the combat controller for use
        /// </summary>
        public override void SetupAttacks() {

            //If combat controller isn't set, print error and abort
            if (cachedCombatController == null) {
                // With no combat controller, no attacks are assigned and only an error is logged.
                Common.Util.Logger.LogError(LOG + " Projectile not specified!", LoggerCategory.AI);
            }
            //Use a ranged attack
            else if (projectilePrefab != null) {
                // Ranged only when a projectile is present, so SetNPCInfo must run first for the
                // NPCInfo projectile to count.
                RangedAttack atk = (RangedAttack)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("Ranged/GoblinArrow");
                atk.projectilePrefab = projectilePrefab;

                cachedCombatController.Attacks = new BaseAttack[1];
                cachedCombatController.Attacks[0] = atk;

            }
            //Projectile wasn't specified, so use melee attack
            else {
                // Falls back to a single melee swing when no projectile is set.
                MeleeAttack handAttack = (MeleeAttack)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("Mauler/CruelSwing");

                cachedCombatController.Attacks = new BaseAttack[1];
                cachedCombatController.Attacks[0] = handAttack;
            }
            
        }
    }
}
