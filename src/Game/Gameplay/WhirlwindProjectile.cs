/*
 * Drives a short-lived whirlwind that grows in, drifts forward along the NavMesh while swaying in
 * yaw, then shrinks and destroys itself. A single clock, currentTime, controls it all: the size
 * from two curves, the speed from speedCurve over normalized lifetime, and a window in which
 * damageTrigger is enabled. A move is applied only where the NavMesh has a point near the next
 * position, so the whirlwind halts at the NavMesh's edges.
 */
using UnityEngine;

using Common.Util;

namespace Game.Gameplay
{
    public class WhirlwindProjectile : MonoBehaviour
    {
        public DamageTrigger damageTrigger;
        public float lifeTime = 5.0f;
        public float timeUntilDamageActivated = 0.5f;

        private float currentTime;
        
        public float scaleInDuration = 0.5f;
        public float scaleOutDuration = 0.5f;

        public AnimationCurve scaleInCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        public AnimationCurve scaleOutCurve = AnimationCurve.EaseInOut(0, 1, 1, 0);

        public float maxSpeed = 5.0f;
        public AnimationCurve speedCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f, 0, 1), new Keyframe(0.25f, 1, 0, 0), new Keyframe(0.75f, 1, 0, 0), new Keyframe(1, 0, -1, 0));
		
		private Vector3 originalEuler;
		public float maxRotation = 360.0f;
		public float rotationSpeed = 1.0f;
		private float rotationTime;
        void Start()
        {
            damageTrigger.enabled = false;
			originalEuler = transform.localEulerAngles;
			// A random phase makes separate whirlwinds sway out of step.
			rotationTime = Random.Range(0.0f, Mathf.PI * 2.0f);

            // say update so it starts small
            Update();
        }
        void Update()
        {
            float previousTime = currentTime;
            currentTime += Time.deltaTime;
			
			float scaleIn = Mathf.Clamp01(currentTime / scaleInDuration);
            // scaleOut stays 0 until the last scaleOutDuration seconds. Example: lifeTime 5 and
            // scaleOutDuration 0.5 at time 4.75 give (5 - 4.75) / 0.5 = 0.5, so scaleOut is 0.5.
            float scaleOut = 1 - Mathf.Clamp01((lifeTime - currentTime) / scaleOutDuration);
            float scale = scaleInCurve.Evaluate(scaleIn) * scaleOutCurve.Evaluate(scaleOut);
            transform.localScale = Vector3.one * scale;

            // Comparing against the previous time makes each toggle fire on exactly one frame, the
            // one that crosses the threshold.
            if(currentTime >= timeUntilDamageActivated && previousTime < timeUntilDamageActivated)
            {
                damageTrigger.enabled = true;
            }
            // Damage stops when scale-out begins, at 4.5 seconds with the defaults.
            if(currentTime >= lifeTime - scaleOutDuration && previousTime < lifeTime - scaleOutDuration)
            {
                damageTrigger.enabled = false;
            }

            // With the default curve, speed ramps from 0 to maxSpeed over the first quarter of the
            // lifetime, holds until three quarters, then falls back to 0.
            float speed = maxSpeed * speedCurve.Evaluate(currentTime / lifeTime);
            Vector3 movement = (transform.forward * speed) * Time.deltaTime;
            Vector3 targetPosition = transform.position + movement;
            NavMeshHit hit;
            // If no NavMesh point lies within 1 unit of the target, the whirlwind stays where it
            // is this frame.
            if (NavMesh.SamplePosition(targetPosition, out hit, 1.0f, NavMeshBarrierManager.DefaultMask))
            {
                transform.position = targetPosition;
            }
			
			rotationTime += Time.deltaTime * rotationSpeed;
			// The weights 0.15, 0.25 and 0.6 sum to 1, so the result stays within ±1 and the yaw
			// offset within ±maxRotation degrees.
			float rotation = Mathf.Sin(rotationTime) * 0.15f + Mathf.Sin(rotationTime + 0.8f) * 0.25f + Mathf.Sin(rotationTime + 2.1f) * 0.6f;
			rotation *= maxRotation;
			
			Vector3 euler = originalEuler;
			euler.y += rotation;
			transform.localEulerAngles = euler;

            if (currentTime >= lifeTime)
            {
                GameObject.Destroy(gameObject);
            }
        }
    }
}
