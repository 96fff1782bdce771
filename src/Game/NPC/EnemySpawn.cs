/*
 * Places one pre-created NPC at this spawn point and keeps it hidden until a wave asks for it.
 * Start fetches the NPC instance by name from the NPC factory and moves it here. It then applies
 * inspector overrides for AI ranges, adds a boss health bar, registers dungeon bosses and
 * deactivates the NPC. TriggerSpawn needs Start to have run so that controller is set. It plays
 * any boss effect, activates the NPC now or after a delay, and reports it to onNPCsAdded
 * listeners.
 */
using Common.Util;
using Game.AI;
using Game.Core;
using Game.Gameplay;
using System.Collections.Generic;
using UnityEngine;
using Logger = Common.Util.Logger;

namespace Game.NPC
{
    public class EnemySpawn : NPCEventDispatcher
    {
        private const float gizmoBaseSize = 2f;

        public static GameObject spawnEffectPrefab = null;

        public string NPCToSpawn;
        public float spawnDelay;
        public bool notDeactivatedByAIManager;
        public bool showBossHealthBar;
        public NPCEventTrigger[] bossWaveTriggers;
        private NPCCombatController controller;

        // Defaults, able to be overriden in the inspector
        public float wanderDistance = -1;
        public float engageRange = -1;
        public float disengageRange = -1;
        public GameObject bossSpawnEffect; 
        public bool showSpawnEffect = true;

        // Gizmo props
        public Color gizmoColor = Color.cyan; 


        /// <summary>
        /// Loads the shared spawn effect prefab only once, but asks ObjectPool for a pool of 15 on
        /// every call.
        /// </summary>
        public static void LoadSpawnPrefab()
        {
            if (spawnEffectPrefab == null)
            {
                spawnEffectPrefab = ResourceUtil.Load<GameObject>("enemy_spawn_effect", false);
            }

            ObjectPool.CreatePool(spawnEffectPrefab, 15);
        }

        private void Start()
        {
            // A boss spawn effect replaces the regular spawn effect and overrides any spawnDelay
            // set in the inspector.
            if(bossSpawnEffect != null)
            {
                this.showSpawnEffect = false;
                this.spawnDelay = 3.5f; // Delay this long, so the boss don't commit suicide on the spawn wall during the animation
            }
            GameObject npc = (GameObject)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCFactory.GetInstance(NPCToSpawn);
            if (npc == null)
            {
                Logger.LogError("EnemySpawn, Monster not found: " + NPCToSpawn, LoggerCategory.NO_CATEGORY);
                return;
            }

            npc.transform.position = transform.position;
            npc.transform.rotation = transform.rotation;
            controller = npc.GetComponent<NPCCombatController>();
            controller.NotDeactivatedByAIManager = notDeactivatedByAIManager;

            NPCModelInfo modelInfo = npc.GetComponent<NPCModelInfo>();
            modelInfo.AttachNavMeshAgentAndDestroy();

            // The default of -1 leaves the AI prefab's own setting untouched; only values of zero
            // or more override it.
            if(wanderDistance >= 0)
            {
                npc.GetComponent<BaseAI>().wanderDistance = wanderDistance;
            }
            if (engageRange >= 0)
            {
                npc.GetComponent<BaseAI>().engageRange = engageRange;
            }
            if (disengageRange >= 0)
            {
                npc.GetComponent<BaseAI>().disengageRange = disengageRange;
            }

            // The health bar is added when the inspector flag is set or when the NPC is in either
            // boss category, with no dividers set.
            if (this.showBossHealthBar || modelInfo.category == NPCController.NPCCategory.WingBoss || modelInfo.category == NPCController.NPCCategory.DungeonBoss)
            {
                var bossToggle = npc.AddComponent<BossHealthbarToggle>();
                bossToggle.dividers = new float[] {};
                bossToggle.boss = this.controller;
            }

            if(modelInfo.category == NPCController.NPCCategory.WingBoss || modelInfo.category == NPCController.NPCCategory.DungeonBoss)
            {
                if(Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon != null)
                {
                    Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.SetDungeonBoss(((NPCController)this.controller.CharController).localizationID);
                }
            }

            // Deactivated so the NPC stays hidden and idle until TriggerInternal turns it back on.
            npc.SetActive(false);
            
        }
            
        public NPCCombatController TriggerSpawn(float delay = 0)
        {
            if (bossSpawnEffect != null)
            {
                GameObject.Instantiate(bossSpawnEffect, this.controller.transform.position, Quaternion.identity);
            }

            // The wave's stagger delay adds to this spawn's own delay. For example, a boss
            // spawnDelay of 3.5 plus 1.0 from the wave waits 4.5 seconds.
            float totalDelay = spawnDelay + delay;

            if (totalDelay > 0)
            {
                Invoker.Invoke(TriggerInternal, totalDelay);
            }
            else
            {
                TriggerInternal();
            }

            // The controller is returned at once, even while activation is still pending, so
            // callers can hook its callbacks before the NPC appears.
            return controller;
        }

        private void TriggerInternal()
        {
            this.controller.gameObject.SetActive(true);

            if (this.showSpawnEffect)
            {
                this.controller.CharController.ShowSpawnEffect();
            }

            if (this.onNPCsAdded != null)
            {
                this.onNPCsAdded(this, new List<GameObject>() { this.controller.gameObject });
            }
        }

        /// <summary>
        /// Drawn in the spawn's local space: a 0.5 by 0.5 by 2 box along its facing, plus a 0.8
        /// cube one unit ahead that shows which way the NPC will face.
        /// </summary>
        private void OnDrawGizmos()
        {
            Gizmos.color = gizmoColor;
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.DrawCube(Vector3.zero, new Vector3(gizmoBaseSize * 0.25f, gizmoBaseSize * 0.25f, gizmoBaseSize));
            Gizmos.DrawCube(Vector3.forward * gizmoBaseSize / 2f, Vector3.one * gizmoBaseSize * 0.4f);
        }
    }
}
