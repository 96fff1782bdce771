/*
 * Gives the orc a bomb attack with a loaded projectile prefab at index 0 and a melee stab at index
 * 1. The base attack setup is not called.
 */
using Common.ObjectManager;
using Game.Core.Attacks;

namespace Game.AI
{
    public class BombThrower : Orc
    {
        public override void SetupAttacks()
        {
            var bomb = (BombAttack)ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance(59958);
            bomb.projectilePrefab = Common.Util.ResourceUtil.Load<UnityEngine.GameObject>("Projectiles/Projectile_Bomb", false);

            var stab = (MeleeAttack)ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance(59989);
            cachedCombatController.Attacks = new BaseAttack[] { bomb, stab };
        }
    }
}
