/*
 * Player trigger whose use depends on the dungeon state read once at Start. When the conditions
 * pass, it applies each opened mapping; ValidateCollider rejects players while locked is true.
 */
using UnityEngine;
using Common.Util;

namespace Game.Level
{
    public class BossWingUnlockedTrigger : Game.Gameplay.PlayerTrigger
    {
        public bool locked = true;
        public Gameplay.BehaviourMapping[] openedMappings = new Gameplay.BehaviourMapping[] {};

        void Start()
        {
            Common.ObjectManager.ObjectManagerHub om = Common.ObjectManager.ObjectManagerHub.Instance;
            Common.ObjectManager.CurrentActivity currentActivity = om.currentActivity;
            Common.Dungeon.DungeonInstance dungeon = currentActivity.mDungeon;

            if (dungeon != null)
            {
                // locked takes the result of IsArenaWingUnlocked directly; with no dungeon it
                // keeps its default true, so the trigger never validates.
                locked = dungeon.IsArenaWingUnlocked() ; 
                
                int kills = dungeon.GetTotalVillainKills();
                int bossKey = dungeon.GetBossKey();
                int wingIndex = dungeon.GetNextArenaWing();

                // Example: 2 kills and wing index 3 gives true; 4 kills gives false.
                bool killsUnlocked = kills <= wingIndex;
                
                if (!locked && killsUnlocked)
                {
                    foreach (Gameplay.BehaviourMapping mapping in openedMappings)
                    {
                        mapping.obj.ApplyState(mapping.state);
                    }
                }
            }
        }

        override protected bool ValidateCollider(Collider collider)
        {
            // Requires the base check as well as locked being false.
            return base.ValidateCollider(collider) && !locked;
        }
    }
}
