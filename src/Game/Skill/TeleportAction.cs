/*
 * A temporary component that teleports its object to a random navigable point near the player
 * object. Start picks the destination and places an indicator there, or removes the component if
 * no destination was set. Update then counts elapsed time. When it crosses 0.8 s, it spawns the
 * old-position effect as a child. From 1.05 s, it removes the indicator, detaches that effect so
 * it stays behind, moves the object, spawns the new-position effect and removes itself. SetParams
 * must supply all three prefabs before Start runs.
 */
using UnityEngine;

using Common.Util;
using Game.Core;
using Game.Gameplay;
using Game.Util;

namespace Game.Skill
{
    public class TeleportAction : MonoBehaviour
    {

        /// <summary>
        /// The destination is sought in a band between these two distances, in world units, around
        /// the player.
        /// </summary>
        private static float PlayerDistanceMin = 9.0f;
        private static float PlayerDistanceMax = 15.0f;
        /// <summary>
        /// Timeline in seconds of accumulated deltaTime: the departure effect appears at the first
        /// mark and the move happens at the second.
        /// </summary>
        private static float ProcessAfterSeconds = 0.8f;
        private static float ProcessDestroyIn = 1.05f;
        
        private GameObject oldPosPrefab;
        private GameObject newPosPrefab;
        private GameObject indicatorPrefab;



        private float elapsed = 0f;
        private GameObject oldPosInstance;
        private GameObject indicatorInstance;
        private Vector3 targetPosition;

        public void SetParams(GameObject oldPosPrefab, GameObject newPosPrefab, GameObject indicatorPrefab)
        {
            this.oldPosPrefab = oldPosPrefab;
            this.newPosPrefab = newPosPrefab;
            this.indicatorPrefab = indicatorPrefab;
        }


        private void FindTargetPosition()
        {
            if(this.GetPlayerObject() != null)
            {
                Vector3 finalPosition = this.GetPlayerObject().transform.position;

                Vector3 startPosition = this.transform.position;

                // The loop tries up to 20 random candidates and takes the first one within 2 units
                // of the navmesh under the default mask. If every try misses, startPosition keeps
                // the object's own position, and the destination becomes its current spot.
                for(int i=0;i<20;i++)
                {
                    // Lerping by the square root of a uniform value pushes picks toward the outer
                    // edge of the band. For example, a value of 0.25 gives t = 0.5, which puts the
                    // point 12 units from the player.
                    Vector3 suggestedPosition = finalPosition + MathUtil.RandomFlatDirection() * Mathf.Lerp(PlayerDistanceMin, PlayerDistanceMax, Mathf.Pow(UnityEngine.Random.value, 0.5f) );

                    NavMeshHit hit;
                    if(NavMesh.SamplePosition(suggestedPosition, out hit, 2.0f, NavMeshBarrierManager.DefaultMask))
                    {
                        startPosition = suggestedPosition;
                        break;
                    }
                }

                targetPosition = startPosition;
            }
        }

        private void Start()
        {
            targetPosition = Vector3.zero;
            FindTargetPosition();

            // A zero position means FindTargetPosition set nothing, which happens when
            // GetPlayerObject returned null; in that case only this component is removed.
            if(targetPosition == Vector3.zero)
            {
                GameObject.Destroy(this);
                return;
            }

            indicatorInstance = GameObject.Instantiate(indicatorPrefab, targetPosition, transform.rotation) as GameObject;
        }

        private void Update()
        {
            float oldElapsed = elapsed;
            elapsed += Time.deltaTime;

            // Comparing the old and new elapsed times makes this branch run on exactly one frame,
            // the one that crosses 0.8 s.
            if(elapsed >= ProcessAfterSeconds && oldElapsed < ProcessAfterSeconds)
            {
                oldPosInstance = GameObject.Instantiate(oldPosPrefab, transform.position, transform.rotation) as GameObject;
                oldPosInstance.transform.parent = transform;
            }
            else if(elapsed >= ProcessDestroyIn)
            {
                GameObject.Destroy(indicatorInstance);
                indicatorInstance = null;

                // Detaching the departure effect keeps it at the old spot when the object moves.
                oldPosInstance.transform.parent = null;

                transform.position = targetPosition;

                GameObject go = GameObject.Instantiate(newPosPrefab, transform.position, transform.rotation) as GameObject;

                // This removes only this component; the teleported GameObject stays.
                GameObject.Destroy(this);
            }
        }
    }
}
