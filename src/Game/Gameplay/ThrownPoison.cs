using UnityEngine;
using Common.Util;

namespace Game.Gameplay
{
    /// <summary>
    /// A dangerous area thrown to a location, similar to the thrown bomb
    /// </summary>
    public class ThrownPoison : HarmfulTrailElement
    {
        private float throwDuration = 0.0f;

        public float ThrowDuration { get { return throwDuration; } }


        // Animation
        private Vector3 startPos;
        private Vector3 endPos;
        private float aniTimer = 0.0f;
        private float floorStartHeight;

        public AnimationCurve throwCurve;
        public float throwCurveFloorHitTime = 0.8f;
        public float throwSpeed = 10f;
        public float throwParabolaHeightScale = 0.4f;

        private Collider damageCollider;

        // Animation public functions
        public void SetTarget(Vector3 target)
        {
            // This must be called before Init, because Init reads the target.
            this.endPos = target;
        }

        protected virtual void Awake()
        {
            // Note down collider and disable for now.
            damageCollider = damageTrigger.collider;
            // The collider stays off in flight, so the area deals no damage until it lands.
            damageCollider.enabled = false;
        }

        public override void Init()
        {
            // Note down start point and direction
            Vector3 start = transform.position;

            // The arc is computed at the target's height. The launch height is kept as an offset
            // that fades out by throwCurveFloorHitTime.
            this.floorStartHeight = start.y - this.endPos.y;

            start.y = this.endPos.y;
            this.startPos = start;

            // For example, 15 units at throwSpeed 10 gives a 1.5 second flight.
            this.throwDuration = (this.endPos - this.startPos).magnitude / this.throwSpeed;

            // Init timer
            aniTimer = 0.0f;

            // Run normally
            base.Init();
        }

        protected override void Update()
        {
            // Once the timer reaches 1, the position is no longer driven here. The trail's base
            // update below runs in flight as well.
            if (aniTimer < 1.0f)
            {
                aniTimer += Time.deltaTime / throwDuration;
                aniTimer = Mathf.Clamp01(aniTimer);
                Vector3 newPos = Vector3.Lerp(startPos, endPos, aniTimer);

                // With a distance of 10 and scale 0.4, a curve value of 1 lifts the area 4 units
                // above the straight path.
                float newHeight = Mathf.Clamp01(1 - this.aniTimer / this.throwCurveFloorHitTime) * this.floorStartHeight + this.throwCurve.Evaluate(this.aniTimer) * (this.throwParabolaHeightScale * Vector3.Distance(this.endPos, this.startPos));
                newPos.y += newHeight;

                // Assigning new position to self
                this.transform.position = newPos;

                if (aniTimer == 1.0f)
                {
                    // Damage is enabled on the exact landing frame, because the timer is clamped
                    // to 1.
                    damageCollider.enabled = true;
                }
            }

            // Let the trail run normally.
            base.Update();
        }
    }

}
