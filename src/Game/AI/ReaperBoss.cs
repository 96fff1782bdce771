/*
 * Sets up a boss whose base state machine starts idle and keeps its attack state object in a
 * field. Its attacks are melee, a burst projectile and a teleport, and the last two get effect
 * prefabs loaded from Resources.
 */
namespace Game.AI
{
	using Game.NPC;
	using Game.Core.Attacks;
	using Common.ObjectManager;
	using Common.FiniteStateMachine;

	using Game.Gameplay;
	using UnityEngine;
	using Common.Util;

	/// <summary>
	/// Boss exclusively for BossCombatScene
	/// </summary>
	public class ReaperBoss : BossAI
	{
		private ReaperAttackState attackState;
		public BaseAttack melee;
		public RangedAttack burstProjectile;
		public ReaperTeleportAttack teleport;

		public override void SetupAttacks()
		{
			// The base call runs first, but any Attacks array it sets is replaced by the
			// three-attack array below.
			base.SetupAttacks();

			melee = ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance(9) as BaseAttack;

            // Ids 49 and 25 must map to RangedAttack and ReaperTeleportAttack; otherwise the as
            // cast gives null before projectilePrefab is set.
            burstProjectile = ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance(49) as RangedAttack;
            burstProjectile.projectilePrefab = Resources.Load("Game/FX/effect_NPC_001_1") as GameObject;

            teleport = ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance(25) as ReaperTeleportAttack;
            teleport.projectilePrefab = Resources.Load<GameObject>("Game/FX/effect_NPC_001_PORTAL");
            

			cachedCombatController.Attacks = new BaseAttack[] { melee, burstProjectile, teleport };
		}

		protected override void SetupBaseFSM()
		{
			var Idle = stateMachine.AddState(new IdleState());
			attackState = new ReaperAttackState();
			var Attack = stateMachine.AddState(attackState);
			var Wander = stateMachine.AddState(new WanderState());

            stateMachine.SetInitialState(AISTATES.IDLE);
		}
	}
}
