using Common.FiniteStateMachine;
using Game.Gameplay;
using UnityEngine;

namespace Game.AI
{
    /// <summary>
    /// Designer-configurable wander state with persistent target:
    /// - Caches a reachable NavMesh destination and only refreshes when:
    ///     1) the state is entered, or
    ///     2) character reaches current destination (arrived), or no destination was found
    /// </summary>
    public class WanderState : FSMState<BaseAI, AISTATES>
    {
        /// <summary>
        /// Stays Vector3.zero when the last sample found no navmesh point.
        /// </summary>
        protected Vector3 wanderTarget;             // last valid destination
        private Transform cachedTransform = null;   // to avoid repeated calls to get entity transform, cache it when first used

        public WanderState() : base()
        {
        }

        public override AISTATES StateId
        {
            get { return AISTATES.WANDER; }
        }

        /// <summary>
		/// Returns a random wander position inside designated radius
		/// Uses 3D navmesh to sample the character's current map location, and look within that map area to get a suitable navmesh point
		/// </summary>
		protected virtual Vector3 SampleWanderPoint(float distance)
        {
            // random position within wander range (3D, above & below)
            Vector3 rand = Random.insideUnitSphere * distance;
            NavMeshHit sample;

            // try to stay within the character's current navmesh
            if (NavMesh.SamplePosition(key.transform.position + rand, out sample, distance, NavMeshBarrierManager.DefaultMask))
            {
                // SamplePosition snaps the random offset to the nearest navmesh point no farther
                // than distance from it, limited to the barrier manager's area mask.
                return sample.position;
            }

            // no valid wander position found, stay in place for now
            return Vector3.zero;
        }

        /// <summary>
        /// wanderTarget is overwritten even when sampling fails; Move is only called for a found
        /// point.
        /// </summary>
        protected virtual void PickNewWanderTarget()
        {
            // calculate new destination within wander range
            wanderTarget = SampleWanderPoint(key.wanderDistance);

            // Move to wander point, if one was found
            if (wanderTarget != Vector3.zero)
            {
                key.Move(wanderTarget);
            }
        }

        /// <summary>Move to a new wander point, entering a new state loop</summary>
        public override void OnEnter()
        {
            // Entering the state always discards the previous target.
            PickNewWanderTarget();
        }

        /// <summary>
        /// Continue moving to current, cached wander point
        /// If the entity has reached the point it will move to a new random point
        /// </summary>
        public override void OnUpdate()
        {
            // avoid repeated calls to get entity transform
            if (cachedTransform == null)
            {
                cachedTransform = key.transform;
            }

            // get current position
            Vector3 currentPos = cachedTransform.position;

            // if this is reached, or no valid point was found last time
            if (wanderTarget == Vector3.zero || (currentPos - wanderTarget).sqrMagnitude <= 0.25f)
            {
                // Squared distance 0.25 means arriving within 0.5 units, checked without a square
                // root each update.
                PickNewWanderTarget();
            }
        }
    }
}
