/*
 * Flies a bomb to a target given by SetTarget, then hands over to the base Bomb countdown. Start
 * drops the start point to the target's height, keeps the removed height as an offset, and sets
 * the flight time to distance over throwSpeed. When time reaches 1, the impact indicator is shown,
 * time is reset and the state becomes Countdown, after which only base.Update runs.
 */
using UnityEngine;
using Common.Util;
using Game.AI;

namespace Game.Gameplay
{
    /// <summary>
    /// A bomb that is thrown to a certain location, causing a (delayed) area attack
    /// </summary>
    public class ThrownBomb : Bomb
    {
        public enum State
        {
            Throwing,
            Countdown
        }

        protected State currentState;
        protected float throwDuration;

        // Animation
        protected Vector3 throwStartPosition;
        protected Vector3 throwTarget;
        protected float startHeightOffset;

        public AnimationCurve throwCurve;
        public float throwCurveFloorHitTime = 0.8f;
        public float throwSpeed = 10f;
        public float throwParabolaHeightScale = 0.4f;

        // Animation public functions
        public void SetTarget(Vector3 target)
        {
            // Must be called before Start, because Start reads throwTarget to work out the offset
            // and the duration.
            this.throwTarget = target;
        }

        protected override void Start()
        {
            base.Start();

            Vector3 start = this.transform.position;

            this.currentState = State.Throwing;

            this.startHeightOffset = start.y - this.throwTarget.y;

            start.y = this.throwTarget.y;
            this.throwStartPosition = start;

            // For example, points 20 units apart at throwSpeed 10 give a 2-second flight.
            this.throwDuration = (this.throwTarget - this.throwStartPosition).magnitude / this.throwSpeed;

            this.impactIndicator.gameObject.SetActive(false);
        }

        protected override void Update()
        {
            // Throwing
            if (this.currentState == State.Throwing)
            {
                time += Time.deltaTime / throwDuration;
                time = Mathf.Clamp01(time);
                Vector3 newPos = Vector3.Lerp(throwStartPosition, throwTarget, time);

                // The start offset fades linearly to zero at throwCurveFloorHitTime, so at the
                // default 0.8 and time 0.4 half the offset remains. On top of that, throwCurve
                // adds an arc scaled by throwParabolaHeightScale times the ground distance.
                float newHeight =  Mathf.Clamp01(1 - time / this.throwCurveFloorHitTime) * this.startHeightOffset + this.throwCurve.Evaluate(time) * (this.throwParabolaHeightScale * Vector3.Distance(this.throwTarget, this.throwStartPosition));
                newPos.y += newHeight;

                // Assigning new position
                transform.position = newPos;

                // When it reaches the end
                if (time == 1)
                {
                    impactIndicator.gameObject.SetActive(true);

                    currentState = State.Countdown;
                    time = 0;
                    return;
                }
            }
            // Bomb has been thrown and countdown has started
            if (this.currentState == State.Countdown)
            {
                base.Update();
            }
        }
    }
}
