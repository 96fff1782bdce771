/*
 * Keeps a registry of every registered enemy AI and, once per frame, updates each one's distance
 * to the player. It switches enemies off after they stay beyond a range for long enough and
 * switches them back on within a closer range. It also caps how many of them may attack at once,
 * using values from a parameter set loaded from JSON. RegisterAI and UnregisterAI keep a
 * dictionary keyed by the AI and a sortable list of the same AIInfo objects in step. Update sorts
 * that list and grants attack permission, which AI code queries through MayCurrentlyAttackPlayer.
 */
#region Using Directives

using Common.ObjectManager;
using Common.Util;
using Game.Core;
using Game.NPC;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using Logger = Common.Util.Logger;

#endregion

/**
 * Class that contains references to all enemies in a level. We use it to prevent too much enemies
 * at a time approaching, to make fights easier.
 */

namespace Game.AI
{

    public partial class AIManager : MonoBehaviour
    {

        #region Classes
        /// <summary>
        /// Per-enemy record shared by both collections, so a change made through the dictionary is
        /// seen in the list and the reverse.
        /// </summary>
        private sealed class AIInfo
        {
            public GameObject EnemyObject;
            public Transform EnemyTransform;
            public BaseAI Ai;
            public bool IsActivated;
            /// <summary>
            /// Seconds an activated enemy has stayed continuously beyond the deactivation range;
            /// reset whenever it comes back inside.
            /// </summary>
            public float OffscreenTimer;
            /// <summary>
            /// Cached by Update; stays -1 from registration until the next Update runs.
            /// </summary>
            public float DistanceToPlayer;
            public bool HighAttackPriority;
            /// <summary>
            /// Exempts the enemy from distance-based deactivation.
            /// </summary>
            public bool NotDeactivated;
            /// <summary>
            /// Recomputed every Update from the enemy's place in the sorted list.
            /// </summary>
            public bool CanAttack;
        }

        [Serializable]
        public partial class AIManagerParams
        {
            private Dictionary<string, AIManagerParamSet> paramSets;

            public static string GetParamsResourcePath()
            {
                return "AIManagerParameters";
            }

            /// <summary>
            /// Reads the parameter resource as text and requires a top-level "Parameters" token.
            /// SelectToken with errorWhenNoMatch set throws if that token is absent, so a malformed
            /// file fails here rather than producing empty parameters.
            /// </summary>
            public static AIManagerParams LoadFromJson()
            {
                string jsonfile = ObjectManagerHub.Instance.Static.ReadText(GetParamsResourcePath());
                JObject jo = JObject.Parse(jsonfile);
                JToken parameters = jo.SelectToken("Parameters", true);

                return new AIManagerParams(parameters);
            }

            /// <summary>
            /// The dictionary indexer throws KeyNotFoundException for an unknown id instead of
            /// returning null.
            /// </summary>
            public AIManagerParamSet GetParamSet(string id)
            {
                return paramSets[id];
            }
        }

        [Serializable]
        public class AIManagerParamSet
        {
            public string id;
            /// <summary>
            /// Distance at or beyond which an activated enemy starts accumulating OffscreenTimer.
            /// </summary>
            public float RangeToDeactivateOffscreenEnemies;
            /// <summary>
            /// Distance at or within which a deactivated enemy is switched back on, checked
            /// separately from the deactivation range.
            /// </summary>
            public float RangeToReactivateOffscreenEnemies;
            public float SecondsUntilOffscreenEnemyDeactivated;
            public int MaxNumberOfAttackingEnemies;
        }
        #endregion
        #region Members
        /// <summary>
        /// Null until Init succeeds; Update does nothing and RegisterAI retries Init while it is
        /// null.
        /// </summary>
        private AIManagerParamSet activeParams = null;

        private Dictionary<BaseAI, AIInfo> behaviourToInfo = new Dictionary<BaseAI, AIInfo>();

        /// <summary>
        /// Sorted in place every Update, so its order reflects attack priority, not registration
        /// order.
        /// </summary>
        private List<AIInfo> infoCols = new List<AIInfo>();

        private Transform player;

        /// <summary>
        /// Rebuilt from zero each Update by counting active enemies whose state machine is in
        /// ATTACK.
        /// </summary>
        private int currentAttackingPlayer = 0;

        /// <summary>
        /// Orders activated high-priority enemies first, nearest first among them, and all others
        /// after them by distance. Example: an activated priority enemy at 20 sorts before an
        /// ordinary enemy at 5, and two activated priority enemies at 8 and 3 sort 3 then 8.
        /// </summary>
        private static Comparison<AIInfo> compare = delegate (AIInfo s1, AIInfo s2)
        {
            if (s1.HighAttackPriority && s1.IsActivated)
            {
                if (s2.HighAttackPriority && s2.IsActivated && s1.IsActivated)
                {
                    return s1.DistanceToPlayer.CompareTo(s2.DistanceToPlayer);
                }
            }

            if (s1.HighAttackPriority && s1.IsActivated)
            {
                return -1;
            }

            if (s2.HighAttackPriority && s2.IsActivated)
            {
                return 1;
            }

            return s1.DistanceToPlayer.CompareTo(s2.DistanceToPlayer);
        };

        private static AIManager mInstance = null;
        #endregion

        #region Get instance

        public static AIManager GetInstance()
        {
            return mInstance;
        }

        /// <summary>
        /// Static convenience that reports false when no manager instance exists.
        /// </summary>
        public static bool InCombat()
        {
            if(mInstance != null)
            {
                return mInstance.IsPlayerInCombat();
            }
            return false;
        }
        #endregion

        #region Monobehaviour events
        /// <summary>
        /// Sets the static instance before Init so GetInstance works for anything registering
        /// during Init.
        /// </summary>
        public void Awake()
        {
            mInstance = this;
            Init();
        }
        #endregion

        #region Init / deinit
        public void Init()
        {
            // A second Init while parameters are loaded is ignored with a warning. This happens,
            // for example, when RegisterAI initialised the manager before Awake ran.
            if (activeParams != null)
            {
                Logger.LogWarning("AIManager.Init(): New init is called before unregistering objects. This could end up weird.", LoggerCategory.NO_CATEGORY);
                return;
            }

            // The set is selected by an id supplied by the game manager; a missing id throws
            // inside GetParamSet.
            activeParams = ObjectManagerHub.Instance.Static.AIManagerParams.GetParamSet(GameManagerBase.GetInstance().GetAIManagerParamsID());

            if (activeParams != null)
            {
                Logger.Log("AIManager.Init(): activeParams.MaxNumberOfAttackingEnemies: " + activeParams.MaxNumberOfAttackingEnemies, LoggerCategory.AI);
                Logger.Log("AIManager.Init(): activeParams.RangeToDeactivateOffscreenEnemies: " + activeParams.RangeToDeactivateOffscreenEnemies, LoggerCategory.AI);
                Logger.Log("AIManager.Init(): activeParams.RangeToReactivateOffscreenEnemies: " + activeParams.RangeToReactivateOffscreenEnemies, LoggerCategory.AI);
                Logger.Log("AIManager.Init(): activeParams.SecondsUntilOffscreenEnemyDeactivated: " + activeParams.SecondsUntilOffscreenEnemyDeactivated, LoggerCategory.AI);

                GameObject playerObject = this.GetPlayerObject();

                // If no player exists yet, Update keeps looking for one each frame.
                if (playerObject != null)
                {
                    player = playerObject.transform;
                }


            }
            else
            {
                Logger.LogWarning("AIManager.Init(): No Params loaded. This is dangerous.", LoggerCategory.NO_CATEGORY);
            }
        }


        /// <summary>
        /// Registering the same AI twice is a no-op. The first call may initialise the manager.
        /// </summary>
        public void RegisterAI(BaseAI ai)
        {
            if (activeParams == null)
            {
                Init();
            }

            if (behaviourToInfo.ContainsKey(ai))
            {
                return;
            }

            // With the NoAIManager cheat on, the NPC is killed instead of being tracked.
            if (ObjectManagerHub.Instance.TransientInfo.CheatInfo != null)
            {
                if (ObjectManagerHub.Instance.TransientInfo.CheatInfo.NoAIManager == true)
                {
                    KillCorrespondingNPC(ai);
                    return;
                }
            }

            AIInfo info = new AIInfo();

            info.Ai = ai;
            info.EnemyObject = ai.gameObject;
            info.EnemyTransform = ai.transform;
            info.OffscreenTimer = 0.0f;
            info.DistanceToPlayer = -1.0f;
            info.CanAttack = true;

            // Enemies with a projectile spawn anchor are always high priority. Component flags can
            // only add to this, never clear it.
            info.HighAttackPriority = (ai.NpcController.projectileSpawnAnchor != null);

            NPCModelInfo npcModelInfo = ai.GetComponent<NPCModelInfo>();

            // NPCModelInfo takes precedence; NPCCombatController is consulted only when the model
            // info component is absent.
            if (npcModelInfo != null)
            {
                info.HighAttackPriority |= npcModelInfo.highAttackPriority;
                info.NotDeactivated = npcModelInfo.notDeactivatedByAIManager;
            }
            else
            {
                NPCCombatController npcCombatController = ai.GetComponent<NPCCombatController>();

                if (npcCombatController != null)
                {
                    info.HighAttackPriority |= npcCombatController.HighAttackPriority;
                    info.NotDeactivated = npcCombatController.NotDeactivatedByAIManager;
                }
            }


            // Configure offscreen AI
            if (player != null)
            {
                // An enemy that starts outside the deactivation range is disabled immediately. Its
                // timer is preset to the full delay, and Update resets the timer to zero once the
                // enemy is reactivated.
                info.IsActivated = info.NotDeactivated || Vector3.Distance(player.position, info.EnemyTransform.position) < activeParams.RangeToDeactivateOffscreenEnemies;
                
                if (!info.IsActivated)
                {
                    info.EnemyObject.SetActive(false);
                    info.OffscreenTimer = activeParams.SecondsUntilOffscreenEnemyDeactivated;
                }
            }
            else
            {
                // Without a known player, every enemy starts activated.
                info.IsActivated = true;
            }



            behaviourToInfo[ai] = info;

            infoCols.Add(info);
        }

        /// <summary>
        /// Removes the same AIInfo from both collections so the list and dictionary stay
        /// consistent; unknown AIs are ignored.
        /// </summary>
        public void UnregisterAI(BaseAI ai)
        {
            if (!behaviourToInfo.ContainsKey(ai)) return;

            bool rem = infoCols.Remove(behaviourToInfo[ai]);
            bool rem2 = behaviourToInfo.Remove(ai);
        }

        #endregion
        #region Combat and player state
        public bool IsPlayerInCombat()
        {
            return currentAttackingPlayer > 0;
        }

        /// <summary>
        /// Returns true only when exactly one tracked enemy object is active and that object is go.
        /// It returns false with zero active enemies or with two or more.
        /// </summary>
        public bool IsLastActiveEnemy(GameObject go)
        {
            int count = 0;
            bool goActive = false;
            for (int i = 0; i < infoCols.Count; i++)
            {
                AIInfo o = infoCols[i];
                GameObject oGameObject = o.EnemyObject;
                if (oGameObject != null)
                {
                    if (o.EnemyObject.activeSelf)
                    {
                        if (ReferenceEquals(oGameObject, go))
                        {
                            goActive = true;
                        }
                        count++;
                    }
                }
            }
            return count == 1 && goActive;
        }

        #endregion

        #region Update
        /// <summary>
        /// Each frame the method does two passes. The first updates distances, activation and the
        /// attacker count. The second sorts the list and hands out the attack slots.
        /// </summary>
        public void Update()
        {
            if (activeParams == null)
            {
                return;
            }
            currentAttackingPlayer = 0;

            if (player == null)
            {
                GameObject playerObject = this.GetPlayerObject();

                if (playerObject != null)
                {
                    player = playerObject.transform;
                }
                else
                {
                    return;
                }
            }

            Vector3 playerPos = player.position;

            for (int i = 0; i < infoCols.Count; i++)
            {
                AIInfo info = infoCols[i];
                Vector3 pos = info.EnemyTransform.position;

                float distance = Vector3.Distance(playerPos, pos);

                info.DistanceToPlayer = distance;

                if (info.IsActivated)
                {
                    // Deactivation requires the enemy to stay beyond the range for
                    // SecondsUntilOffscreenEnemyDeactivated seconds without interruption. Example:
                    // with a 3-second delay, 2 seconds out, one frame back in range, then 2
                    // seconds out does not deactivate it.
                    if (distance >= activeParams.RangeToDeactivateOffscreenEnemies && !info.NotDeactivated)
                    {
                        info.OffscreenTimer += Time.deltaTime;
                        if (info.OffscreenTimer >= activeParams.SecondsUntilOffscreenEnemyDeactivated)
                        {
                            info.IsActivated = false;
                            info.EnemyObject.SetActive(false);
                        }
                    }
                    else
                    {
                        //reset counter as it has to be continuous for deativation
                        info.OffscreenTimer = 0.0f;
                    }

                    // Enemies deactivated earlier in this same iteration are inactive here and are
                    // not counted as attacking.
                    if (info.EnemyObject.activeSelf)
                    {
                        if (info.Ai.BaseFSM.GetCurrentState() == AISTATES.ATTACK)
                        {
                            currentAttackingPlayer++;
                        }
                    }
                }
                else
                {
                    // Deactivated enemies keep getting distance updates and come back as soon as
                    // they are within the reactivation range.
                    if (distance <= activeParams.RangeToReactivateOffscreenEnemies)
                    {
                        info.OffscreenTimer = 0.0f;
                        info.IsActivated = true;
                        info.EnemyObject.SetActive(true);
                    }
                }
            }

            // Deactivated entries are sorted too and can occupy slots by distance.
            infoCols.Sort(compare);
            int numAttackers = 0;


            for (int i = 0; i < infoCols.Count; i++)
            {

                AIInfo info = infoCols[i];

                // Limit number of attackers

                if (numAttackers < activeParams.MaxNumberOfAttackingEnemies)
                {
                    numAttackers++;
                    info.CanAttack = true;
                }
                else
                {
                    info.CanAttack = info.HighAttackPriority;
                }
            }
        }
        #endregion
        #region Methods used by other AI classes

        /// <summary>
        /// Uses distances cached by the last Update. An enemy registered since then still has -1
        /// and is returned first. Returns null when nothing is registered.
        /// </summary>
        public Transform GetEnemyClosestToPlayer()
        {
            float min = float.MaxValue;
            Transform closest = null;
            for (int i = 0; i < infoCols.Count; i++)
            {
                AIInfo info = infoCols[i];
                if (info.DistanceToPlayer < min)
                {
                    min = info.DistanceToPlayer;
                    closest = info.EnemyTransform;
                }
            }
            return closest;
        }

        public List<Transform> GetActiveEnemies()
        {
            List<Transform> res = new List<Transform>();
            for (int i = 0; i < infoCols.Count; i++)
            {
                AIInfo info = infoCols[i];
                if (info.EnemyObject.activeSelf)
                {
                    res.Add(info.EnemyTransform);
                }
            }
            return res;
        }
        /// <summary>
        /// Fills the caller's list, clearing it first, using cached distances; inactive enemies are
        /// included if their last distance qualifies.
        /// </summary>
        public void GetEnemiesInPlayerRange(float maxDistance, List<Transform> result)
        {
            result.Clear();

            for (int i = 0; i < infoCols.Count; i++)
            {
                AIInfo info = infoCols[i];
                if (info.DistanceToPlayer < maxDistance)
                {
                    result.Add(info.EnemyTransform);
                }
            }
        }

        /// <summary>
        /// Unknown enemies are allowed to attack, with a warning, so unregistered AIs are not
        /// blocked.
        /// </summary>
        public bool MayCurrentlyAttackPlayer(BaseAI enemy)
        {
            if (!behaviourToInfo.ContainsKey(enemy))
            {
                Logger.LogWarning("AIManager.MayCurrentlyAttackPlayer(): can't find for : " + enemy.gameObject.name, LoggerCategory.AI);
                return true;
            }

            return behaviourToInfo[enemy].CanAttack || behaviourToInfo[enemy].HighAttackPriority;
        }

        /// <summary>
        /// Zeroes engagement and wander ranges and stops current attacks for every registered AI,
        /// active or not.
        /// </summary>
        public void MakeAllEnemiesApatic()
        {
            foreach (BaseAI a in behaviourToInfo.Keys)
            {
                a.engageRange = 0;
                a.wanderDistance = 0;
                a.StopAttack();
            }
        }

        public void KillAllEnemies()
        {
            foreach (BaseAI a in behaviourToInfo.Keys)
            {
                KillCorrespondingNPC(a);
            }
        }

        /// <summary>
        /// Only NPCCombatController-based combat controllers are handled, and NPCs already dead are
        /// skipped.
        /// </summary>
        private void KillCorrespondingNPC(BaseAI b)
        {
            NPCCombatController npcCombatController = b.CombatController as NPCCombatController;
            if (npcCombatController != null)
            {
                if (npcCombatController.IsAlive())
                {
                    npcCombatController.KillNPC();
                }
            }
        }

        #endregion

    }
}
