/*
 * Spawns one NPC from the NPC factory at this object's position and rotation. It configures the
 * NPC and runs NPCModelInfo's setup. It then applies any AI range overrides, notifies listeners,
 * adds a boss health bar if asked, and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.AI;
using Game.Core;
using Game.Gameplay;

namespace Game.NPC
{
    public class NPCSpawner : NPCEventDispatcher
    {
        public string NPCToSpawn;
        public bool showBossHealthBar;
        public NPCEventTrigger[] bossWaveTriggers;
        /// <summary>
        /// Negative values, the default -1, keep the NPC's own setting, while 0 or more overrides
        /// it.
        /// </summary>
        public float wanderDistance = -1;
        public float engageRange = -1;
        public float disengageRange = -1;
        public bool notDeactivatedByAIManager;
        
        void Start() {
			var om = Common.ObjectManager.ObjectManagerHub.Instance;
			var instance = om.Static;
			var factory = instance.NPCFactory;

			var info = factory.GetInstance(NPCToSpawn);
            GameObject npc = (GameObject)info;

            npc.transform.position = transform.position;
            npc.transform.rotation = transform.rotation;
            var cc = npc.GetComponent<NPCCombatController>();
            cc.NotDeactivatedByAIManager = notDeactivatedByAIManager;

            NPCModelInfo mi = npc.GetComponent<NPCModelInfo>();
            // This runs after the NPC has been moved to the spawner's position and rotation.
            mi.AttachNavMeshAgentAndDestroy();

            if(wanderDistance >= 0) {
                BaseAI bai = npc.GetComponent<BaseAI>();
                bai.wanderDistance = wanderDistance;
            }
            if(engageRange >= 0) {
                BaseAI bai = npc.GetComponent<BaseAI>();
                bai.engageRange = engageRange;
            }
            if(disengageRange >= 0) {
                BaseAI bai = npc.GetComponent<BaseAI>();
                bai.disengageRange = disengageRange;
            }

            if(onNPCsAdded != null) {
                // Listeners receive a list holding just this NPC.
                onNPCsAdded(this, new List<GameObject>{npc});
            }

            if(showBossHealthBar) {
                // Each boss wave trigger supplies one divider from its param, so params 0.5 and
                // 0.25 give [0.5, 0.25].
                float[] dividers = new float[bossWaveTriggers.Length];
                for (int i = 0; i < bossWaveTriggers.Length; ++i) {
                    dividers[i] = bossWaveTriggers[i].param;
                }

                BossHealthbarToggle bht = npc.AddComponent<BossHealthbarToggle>();
                bht.dividers = dividers;
                bht.boss = cc;
            }

            // The spawner removes its own GameObject after its single spawn.
            Destroy(gameObject);
        }
		
        void OnDrawGizmos() {
            Gizmos.color = Color.magenta;
            // Draws a magenta cube of size 2 so the spawner is visible in the scene view.
            Gizmos.DrawCube(transform.position, Vector3.one * 2);
        }
    }
}
