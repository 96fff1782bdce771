/*
 * A collectible that plays a spawn hop on its model and then bobs in place. After a short delay,
 * if the player comes within pickupRadius of where it spawned, it flies to the player and grants a
 * timed mana refill buff. Start finds the player and calls Init, which resets the timers and runs
 * one Update at once. Every later Update drives both the model animation and the pickup.
 */
using Game.Core;

namespace Game.Gameplay
{
    public class ManaPickup : UnityEngine.MonoBehaviour
    {
        /********** Public Variables **********/

        public float pickupRadius = 0f;
        
        public float amount = 0.05f;                                
        public float refillDuration = 0.4f;                         

        public float initialPickupDelay = 0.7f;                     

        public UnityEngine.Transform model = null;
        public UnityEngine.AnimationCurve spawnCurveY = null;
        public bool animateSpawn = true;
        public float spawnDuration = 0.5f;





        UnityEngine.Vector3 beginPosition = UnityEngine.Vector3.zero;

        UnityEngine.Transform target = null;

        /// <summary>
        /// Squared radius, computed once in Start for the squared-distance test; later changes to
        /// pickupRadius are not seen.
        /// </summary>
        float pickupRadiusSqr = 0f;
        float startTime = 0f;
        /// <summary>
        /// Spawn progress from 0 to 1; at 1 the model switches to the idle bob.
        /// </summary>
        float lerp1 = 0f;
        float time2 = 0f;

        bool pulledTowardsTarget = false;

        void Start()
        {
            if (PlayerExtension.GetPlayerObject(this) != null)
            {
                target = PlayerExtension.GetPlayerObject(this).transform;
            }

            pickupRadiusSqr = pickupRadius * pickupRadius;

            Init();
        }

        /// <summary>
        /// Resets timing, spawn anchor and pull state. Setting progress to 1 skips the spawn phase
        /// when animateSpawn is off, and the direct Update call places the model in the same frame.
        /// </summary>
        public void Init()
        {
            startTime = UnityEngine.Time.time;
            beginPosition = transform.position;
            pulledTowardsTarget = false;
            time2 = 0;

            if (!animateSpawn)
                lerp1 = 1f;

            Update();
        }

        void Update()
        {
            if (lerp1 < 1f)
            {
                // Example: spawnDuration 0.5 and a 0.02 s frame add 0.04, so the curve is sampled
                // over about 25 frames.
                lerp1 = UnityEngine.Mathf.Clamp01(lerp1 + UnityEngine.Time.deltaTime / spawnDuration);
                float y = spawnCurveY.Evaluate(lerp1);
                model.transform.localPosition = new UnityEngine.Vector3(0f, y, 0f);
            }
            else
            {
                float floatingDuration = 0.35f;
                float floatRadius = 0.7f;

                // The phase grows by 2π·0.35 per second, one bob about every 2.86 s; the cosine is
                // mapped into 0..1 and scaled, so the model rises from 0 to 0.7 and back.
                time2 += UnityEngine.Time.deltaTime * UnityEngine.Mathf.PI * 2f * floatingDuration;
                model.transform.localPosition = new UnityEngine.Vector3(0f, (-UnityEngine.Mathf.Cos(time2) * 0.5f + 0.5f) * floatRadius, 0f);
            }

            if (target == null)
                return;


            if (UnityEngine.Time.time - startTime < initialPickupDelay)
                return;

            CombatController cc = target.GetComponent<CombatController>();

            //PULL TOWARDS TARGET?
            if (!pulledTowardsTarget)
            { 
                // Measured from the spawn point, not the current position; the frame that starts
                // the pull returns before moving.
                if ((target.position - beginPosition).sqrMagnitude <= pickupRadiusSqr)
                {
                    pulledTowardsTarget = true;
                    return;
                }
            }

            //ACTUAL MOVEMENT 
            if (pulledTowardsTarget)
            {
                float travelSpeed = 20f;

                //MOVE TOWARDS CHAR
                UnityEngine.Vector3 direction = (target.position - transform.position);
                float distance = direction.magnitude;

                distance = UnityEngine.Mathf.Max(distance, 0.0001f);

                // The step is 20 units per second but never longer than the remaining distance, so
                // the pickup lands on the target instead of passing it.
                direction = (direction / distance) * UnityEngine.Mathf.Min(distance, UnityEngine.Mathf.Max(UnityEngine.Time.deltaTime * travelSpeed, 1e-07f));

                transform.position = transform.position + direction;

                // Uses the distance measured before this frame's step. Example: amount 0.05 and
                // MaxMana 200 give a refill of 10 over refillDuration.
                if (distance < 0.25f)
                {
                    float refillAmount = amount * cc.MaxMana;
                    cc.CharController.GetBuffController().AddBuff("PassiveRefil", new float[] { refillAmount, refillDuration });
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
