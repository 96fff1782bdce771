/*
 * Infinite-duration buff that periodically spawns NPCs near its holder, with settings read from
 * the SkillLevel. Each tick it drops destroyed spawns, holds the timer at zero while the
 * concurrent cap is reached, and stops once the total cap is hit. When spawnTime has elapsed and
 * the player is within maxRange, it picks a NavMesh point around the holder and spawns the near or
 * far NPC there.
 */
using System.Collections.Generic;
using Common.Util;
using Game.Core;
using Game.Skill;
using UnityEngine;

namespace Game.Buff {
    public class Summon : BaseBuff {
        private GameObject characterPrefab;
		private int numSummonedTotal;
        private float timeElapsed;
        public string nearSummonName = NPCKey.SPIDER;
        public string farSummonName = NPCKey.SPIDER;
        private int maxConcurrentSpawns = 3;
        private int maxTotalSpawns = 5;
        private float maxRange = 10f;
        private List<GameObject> spawnedPrefabs = new List<GameObject>();
        private float spawnTime = 5f;

        public Summon(SkillLevel skillLevel) : base() {
            characterPrefab = Common.Util.ResourceUtil.Load<GameObject>(NPCT.GENERIC_SPAWN_PREFAB);
            spawnTime = skillLevel.coolDown;
            duration = float.PositiveInfinity;
            // The timer starts 10–20% short of spawnTime. With a cooldown of 5, the first spawn
            // comes after 0.5–1 s.
            timeElapsed = spawnTime - UnityEngine.Random.Range(spawnTime * 0.1f, spawnTime * 0.2f);
            // The additional params are objects, converted to float and then truncated, so 2.9
            // becomes 2.
            maxConcurrentSpawns = (int)(System.Convert.ToSingle(skillLevel.additionalParams[SkillAdditionalParams.summonNumSimultaneously]));
            maxTotalSpawns = (int)(System.Convert.ToSingle(skillLevel.additionalParams[SkillAdditionalParams.summonMaxNum]));
            maxRange = skillLevel.maxRange;
            nearSummonName = (string)skillLevel.additionalParams[SkillAdditionalParams.summonNPC];
            farSummonName = (string)skillLevel.additionalParams[SkillAdditionalParams.summonNPCFar];
        }

        public override void OnTick(CharController c) {
            base.OnTick(c);

            timeElapsed += UnityEngine.Time.deltaTime;

            // remove dead summoned units from the limit
            for (int i = 0; i < spawnedPrefabs.Count; i++) {
                // Destroyed Unity objects compare equal to null. The i-- keeps the element shifted
                // into slot i from being skipped.
                if (spawnedPrefabs[i] == null) {
                    spawnedPrefabs.RemoveAt(i);
                    i--;
                }
            }

            // Resetting at the cap means a full spawnTime wait after a slot frees up.
            if (spawnedPrefabs.Count >= maxConcurrentSpawns) {
                timeElapsed = 0;
            }
            //find random spawnpoint
            if (numSummonedTotal >= maxTotalSpawns)
                return;

            if (timeElapsed > spawnTime) {
                if (PlayerExtension.GetPlayerObject(c) != null) {
                    float playerDistance = Vector3.Distance(PlayerExtension.GetPlayerObject(c).transform.position, c.transform.position);

                    // Out of range, the method returns without resetting the timer, so a spawn
                    // follows on the first tick the player is in range.
                    if (playerDistance > maxRange) {
                        return;
                    }

                    string spawnNPC = nearSummonName;
                    // The far NPC is chosen only when the player is between 15 and maxRange away,
                    // so it never spawns when maxRange is 15 or less.
                    if (playerDistance > 15) {
                        spawnNPC = farSummonName;
                    }

                    // The timer is reset before placement, so a failed placement still waits a
                    // full spawnTime.
                    timeElapsed = 0;
                    Vector3 desiredPos = c.transform.position;
                    Vector3 finalPos = Vector3.zero;
                    // Up to 10 tries. Each picks a point 3 units away in a random flat direction
                    // and snaps it to the NavMesh within 2 units.
                    for (int i = 0; i < 10; i++) {
                        Vector3 temp = desiredPos + (Common.Util.MathUtil.RandomFlatDirection() * 3f);
                        NavMeshHit hit;
                        if (NavMesh.SamplePosition(temp, out hit, 2f, Gameplay.NavMeshBarrierManager.DefaultMask)) {
                            finalPos = hit.position;
                            break;
                        }
                    }

                    // Vector3.zero here means no try found a NavMesh point, so nothing spawns this
                    // round.
                    if (finalPos == Vector3.zero)
                        return;

                    GameObject spawnPrefab = (GameObject)Common.ObjectManager.ObjectManagerHub.Instance.Static.NPCFactory.GetInstance(spawnNPC);
                    spawnPrefab.transform.position = finalPos;
                    spawnPrefab.transform.rotation = c.transform.rotation;
                    UnityEngine.Object newEffect = GameObject.Instantiate(characterPrefab, spawnPrefab.transform.position, Quaternion.identity);
                    Game.NPC.NPCModelInfo mi = spawnPrefab.GetComponent<Game.NPC.NPCModelInfo>();
                    mi.AttachNavMeshAgentAndDestroy();                    

                    // The total counts every spawn, including killed ones, while spawnedPrefabs
                    // holds only living spawns.
                    numSummonedTotal++;
                    spawnedPrefabs.Add(spawnPrefab);
                }
            }
        }
    }
}
