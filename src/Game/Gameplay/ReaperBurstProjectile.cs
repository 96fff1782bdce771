/*
 * Plays a rise-and-scale animation from the starting position over animationDuration seconds,
 * driven by yCurve and scaleCurve. It then bursts into numSpawns ReaperBurstMissile copies fanned
 * evenly around the vertical axis and destroys itself. Each missile gets this object's damage,
 * pushBack, projectileAngularSpeed and projectileSpeed, and parent is passed as the second
 * SetTarget argument.
 */
using Game.Core;
using UnityEngine;

namespace Game.Gameplay
{
    public class ReaperBurstProjectile : MonoBehaviour
    {
        public float projectileSpeed = 8.0f;
        public float projectileAngularSpeed = 90.0f;

        public Damage damage;
        public float pushBack;
        public GameObject missilePrefab;
        public int numSpawns;
        public AnimationCurve yCurve;
        public AnimationCurve scaleCurve;
        public float animationDuration;
        public float yCurveScale;
        public GameObject parent;

        float t = 0;

        Vector3 start;

        void Start ()
        {
            start = transform.position;
            // Runs one animation step straight away, so t also advances in the frame Start runs.
            Update();
        }

        void Update ()
        {
            t += Time.deltaTime / animationDuration;
            // Clamping lets t land exactly on 1, which the spawn check below depends on.
            t = Mathf.Clamp01(t);
            float height = scaleCurve.Evaluate(t);
            float yHeight = yCurve.Evaluate(t) * yCurveScale;
            transform.localScale = Vector3.one * height;
            transform.localPosition = start + new Vector3(0, yHeight, 0);

            if(t == 1)
            {
                for (int i = 0; i < numSpawns; ++i)
                {
                   // Each missile's yaw is i*360/numSpawns degrees, so numSpawns 4 gives 0, 90,
                   // 180 and 270.
                   GameObject go = GameObject.Instantiate(missilePrefab, transform.position, Quaternion.AngleAxis((i*360) / (float)numSpawns, Vector3.up)) as GameObject;
                    go.GetComponent<ReaperBurstMissile>().SetDamage(this.damage, this.pushBack);
                    go.GetComponent<ReaperBurstMissile>().SetTarget(null, this.parent);
                    go.GetComponent<ReaperBurstMissile>().angularSpeed = this.projectileAngularSpeed;
                    go.GetComponent<ReaperBurstMissile>().speed = this.projectileSpeed;
                }
                GameObject.Destroy(this.gameObject);
            }
        }

    }

}
