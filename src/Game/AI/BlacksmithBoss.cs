/*
 * Configures the blacksmith boss. It builds three attacks from the NPC attack factory and gives
 * the carpet bomb a projectile prefab. It installs the attacks in the order BlacksmithAttackState
 * indexes them. Its state machine holds idle, attack and wander states and starts idle. Taking
 * damage during a power melee briefly stuns the boss.
 */
using Common.ObjectManager;
using Game.Core.Attacks;

namespace Game.AI
{
    public class BlacksmithBoss : BossAI
    {
        public BaseAttack powerMelee;
        public CarpetBombAttack carpetBomb;
        public BlacksmithChainsawAttack chainsaw;

        BlacksmithAttackState attackState;

        public override void SetupAttacks()
        {
            base.SetupAttacks();
            powerMelee = (BaseAttack)ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance(59746);
            carpetBomb = (CarpetBombAttack)ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance(59787);

            carpetBomb.projectilePrefab = UnityEngine.Resources.Load<UnityEngine.GameObject>("Projectiles/Projectile_Bomb");

            chainsaw = (BlacksmithChainsawAttack)ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance(59921);

            // Order must stay power melee, carpet bomb, chainsaw, because the attack state casts
            // its enum to these indices.
            cachedCombatController.Attacks = new BaseAttack[] { powerMelee, carpetBomb, chainsaw };
        }

        protected override void SetupBaseFSM()
        {
            stateMachine.AddState(new IdleState());
            attackState = new BlacksmithAttackState();
            stateMachine.AddState(attackState);
            stateMachine.AddState(new WanderState());
            stateMachine.SetInitialState(AISTATES.IDLE);
        }

        public override void OnTakeDamage(Core.Damage dmg)
        {
            base.OnTakeDamage(dmg);

            // The 0.2 stun is added only while the current attack is a PowerMeleeAttack; any other
            // attack gets just the base damage handling.
            if (cachedCombatController.CurrentAttack as PowerMeleeAttack != null)
            {
                cachedNpcController.Stun(0.2f);
            }
        }
    }
}
