/*
 * Runs a suicide goblin on its own state machine, with the default idle and wander states. Its
 * attack state chases the player until in range. The die state then arms a visual time bomb. Its
 * single attack carries the bomb projectile prefab as its explosion. Entering die adds a time-bomb
 * material effect with 1.55, shows a circular impact indicator sized to the attack's damage range,
 * and reveals the model's TimebombModel child, logging a warning if it is absent.
 */
using UnityEngine;
using Common.FiniteStateMachine;
using Game.Gameplay;
using Game.Core;
using Game.Core.Attacks;
using Game.FX;
using Common.Util;

namespace Game.AI
{
    public class CrazyGoblin : FSMBase<AISTATES>
    {
        protected override void SetupFSM()
        {
            stateMachine2.AddState(new DefaultIdleState());
            stateMachine2.AddState(new DefaultWanderState());
            stateMachine2.AddState(new CrazyGoblinAttackState());
            stateMachine2.AddState(new CrazyGoblinDieState());
            stateMachine2.SetInitialState(AISTATES.IDLE);
        }

        public override void SetAttackState()
        {
            AISTATES state = stateMachine2.ChangeState(AISTATES.ATTACK);
        }

        public override void SetupAttacks()
        {
            CrazyGoblinAttack attack = new CrazyGoblinAttack();
            attack.explosionPrefab = ResourceUtil.Load<GameObject>("Projectiles/Projectile_Bomb", false);
            cachedCombatController.Attacks = new BaseAttack[] { attack };
        }


        private sealed class CrazyGoblinAttackState : FSMState<BaseAI, AISTATES>
        {
            public override AISTATES StateId
            {
                get { return AISTATES.ATTACK; }
            }

            public override void OnEnter()
            {
                // Targets the player object found for this AI and starts the attack.
                key.Attack(PlayerExtension.GetPlayerObject(key));
            }

            public override void OnUpdate()
            {
                key.UseSkills();

                // Leaving attack for die runs OnExit first, which stops the attack before the die
                // state arms the bomb.
                if (key.TargetIsInRange())
                {
                    AISTATES state = stateMachine.ChangeState(AISTATES.DIE); // immediate transition into die
                }
            }

            public override void OnExit()
            {
                key.StopAttack();
            }
        }

        private sealed class CrazyGoblinDieState : FSMState<BaseAI, AISTATES>
        {
            public override AISTATES StateId
            {
                get { return AISTATES.DIE; }
            }

            public override void OnEnter()
            {
                CharController charController = key.GetComponent<CharController>();
                CombatController combatController = key.GetComponent<CombatController>();

                CharacterMaterialModifier mod = combatController.MaterialModifier;
                mod.AddEffect(new CharacterMaterialModifierEffectTimeBomb(1.55f));

                var impactIndicators = key.GetComponentsInChildren<ImpactIndicatorCircular>(true);
                // Inactive children are included so a hidden indicator is still found; only the
                // first is used, and with none this step is skipped.
                if (impactIndicators.Length > 0)
                {
                    impactIndicators[0].gameObject.SetActive(true);
                    impactIndicators[0].SetRange(combatController.CurrentAttack.damageRange);
                }

                GameObject model = charController.GetModel();
                // Find with a plain name looks only among the model's direct children.
                Transform local = model.transform.Find("TimebombModel");
                if (local != null)
                {
                    local.gameObject.SetActive(true);
                }
                else
                {
                    string s = "Timebomb model not found";
                    Common.Util.Logger.LogWarning(s, LoggerCategory.NO_CATEGORY);
                }
            }
        }
    }
}
