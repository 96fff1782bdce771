/*
 * When the behaviour state becomes START, instantiates each prefab in order. It can copy position
 * and rotation from a reference transform: this object's own transform if useLocalTransform is
 * set, otherwise referencedObject cast to BaseAI.
 */
using UnityEngine;
using Common.Util;
using Game.AI;

namespace Game.Gameplay
{
    /** BehaviorStateObject, spawns a prefab during BehaviorState.Start */
    public class SpawnPrefabBehaviour : BehaviourStateObject
    {
		// ================================================================

        public GameObject[] prefabs;
        public bool applyPosition = true;
        public bool applyRotation = false;
        public bool useLocalTransform = false;

		// ================================================================

        protected override void OnStateChanged()
        {
            if(this.state == BehaviourState.START)
            {
                // Because of the cast, referencedObject must be a BaseAI whenever
                // useLocalTransform is false.
                Transform referencedTrans = this.useLocalTransform ? this.transform : ((BaseAI)this.referencedObject).transform;
                
                foreach (GameObject prefab in prefabs)
                {
                    // Spawned objects get no parent, and with applyPosition off they keep the
                    // position stored in the prefab.
                    GameObject obj = (GameObject)GameObject.Instantiate(prefab);
                    if(this.applyPosition)
                        obj.transform.position = referencedTrans.position;
                    if(this.applyRotation)
                        obj.transform.rotation = referencedTrans.rotation;
                }                
            }


        }

        // ================================================================

    }
}
