/*
 * A pooled projectile that has two ways of moving. Without a target it flies along its forward
 * axis until it has covered range. With a target it homes on a point one unit above that target
 * and explodes on arrival. It also explodes when its trigger touches a Hitable outside the
 * shooter's tag. Callers set damage with SetDamage and shooter and target with SetTarget.
 * Exploding damages the current target, spawns the impact effect and recycles the object, and
 * trails are hidden on each Init and restored the next frame.
 */
using UnityEngine;
using Game.Core;
using System.Collections.Generic;
using Game.Audio;

namespace Game.Gameplay
{
    public class Missile : UnityEngine.MonoBehaviour
    {
        protected float startTime = 0;
        protected Damage damage = null;
        protected float pushBackStrength = 0;
        protected GameObject parentObject = null;
        protected GameObject targetObject = null;
        protected string targetTag = string.Empty;

        /// <summary>The tag of the one that shot it: its hits spare that side.</summary>
        public string lastOwner { get { return targetTag; } }



        /********** Public Variables **********/ 

        public float speed = 8f;
        public float range = 32f;
        public GameObject ImpactEffect;
        public Game.Audio.SoundEffectType hitSoundEffectType;
        public Game.Audio.SoundEffectType destroySoundEffectType;
        public Game.Audio.SoundChannelType soundChannelType;
        /// <summary>
        /// Each child trail's original time, recorded in Start and written back on the first Update
        /// after Init.
        /// </summary>
        private Dictionary<TrailRenderer, float> mTrailsDefault = new Dictionary<TrailRenderer, float>();
        protected List<Collider> hitColliders = new List<Collider>(10);


        bool disableTrails = false;


        /// <summary>
        /// Runs from OnEnable on every activation and again from Start on the first one, when Start
        /// has just filled the trail table; trails are collapsed here and restored by Update.
        /// </summary>
        public virtual void Init()
        {
            disableTrails = true;
            SetStartTime();

            foreach (TrailRenderer r in mTrailsDefault.Keys)
                r.time = -1;
        }

        void Start()
        {
            TrailRenderer[] trails = GetComponentsInChildren<TrailRenderer>(true);
            foreach (TrailRenderer t in trails)
            {
                mTrailsDefault[t] = t.time;
            }

            if (ImpactEffect != null)
                ImpactEffect.CreatePool(3);

            Init();
        }

        protected virtual void OnEnable()
        {
            Init();
        }

        protected void SetStartTime()
        {
            startTime = Time.time;
        }

        void Update()
        {
            if (disableTrails)
            {
                foreach (TrailRenderer t in mTrailsDefault.Keys)
                {
                    t.time = mTrailsDefault[t];
                }
                disableTrails = false;
            }

            bool explode = false;

            // Lifetime in seconds for straight flight; the defaults give 32 / 8 = 4 s.
            float lifetime = range / speed;
            if (targetObject == null)
            {
                //MOVE IN SET DIRECTION
                transform.position = transform.position + ((base.transform.forward * Time.deltaTime) * speed);

                if (damage != null)
                {
                    damage.direction = base.transform.forward;
                }

                if ((Time.time - startTime) >= lifetime)
                {
                    explode = true;
                }
            }
            else
            {
                //TRACK TARGET
                Vector3 targetPos = targetObject.transform.position + UnityEngine.Vector3.up;

                // Within one unit of the aim point the missile explodes without moving.
                if (Vector3.Distance(transform.position, targetPos) > 1.0f)
                {
                    Vector3 targetDir = UnityEngine.Vector3.Normalize(targetPos - transform.position);

                    transform.rotation = Quaternion.LookRotation(targetDir);
                    UnityEngine.Vector3 newPosition = transform.position + ((targetDir * Time.deltaTime) * speed);

                    UnityEngine.Vector3 projectedDirection = targetPos - newPosition;
                    // A non-positive dot product means this step would carry the missile past the
                    // aim point, so it explodes instead of overshooting.
                    if (UnityEngine.Vector3.Dot(targetDir, projectedDirection) > 0f)
                    {
                        transform.position = newPosition;

                        if (damage != null)
                        {
                            damage.direction = projectedDirection.normalized;
                        }
                    }
                    else
                    {
                        explode = true;
                    }

                }
                else
                {
                    explode = true;
                }
            }

            if (explode)
            {
                Explode();
            }

            // Subclass hook; it still runs on the frame the missile exploded.
            OnUpdate();
        }

        protected virtual void OnUpdate()
        {
        }

        public virtual void SetTarget(GameObject _target, GameObject _parent)
        {
            targetObject = _target;
            parentObject = _parent;
            if (parentObject != null)
            {
                targetTag = parentObject.tag;
            }
        }

        void OnTriggerEnter(Collider col)
        {
            if (damage != null)
            {
                // A zero direction is replaced by the current forward so the hit still has a push
                // direction.
                if (UnityEngine.Vector3.zero == damage.direction)
                {
                    damage.direction = base.transform.forward;
                }
            }

            int colLayer = col.gameObject.layer;

            // Touching another projectile destroys this one with its effect and sound, without
            // dealing damage.
            if (colLayer == LayerMask.NameToLayer("Projectile"))
            {
                SpawnImpactEffect();
                if (destroySoundEffectType != SoundEffectType.None)
                {
                    Common.ObjectManager.ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(destroySoundEffectType, transform.position, soundChannelType);
                }
                if (gameObject.activeInHierarchy)
                {
                    gameObject.Recycle();
                }
            }
            else if (col.tag != targetTag) //Friendly fire
            {
                Hitable hit = col.GetComponent<Hitable>();

                if (hit == null)
                    return;

                targetObject = col.gameObject;
                Explode();
            }
        }

        /// <summary>
        /// Does nothing while no damage is set. A new Damage built from the current one is made
        /// before the hit and becomes the missile's damage afterwards. As a result, OnExplode
        /// overrides work with that instance and not the one handed to TakeDamage.
        /// </summary>
        protected virtual void Explode()
        {
            if (damage == null) return;

            //CLONE FOR AOE DAMAGE
            Damage dmg = new Damage(damage);

            if (targetObject != null)
            {
                DoDamage(targetObject);
            }

            //DESTROY actual damage after original target has gotten damage
            damage = dmg;

            //SPAWN IMPACT
            SpawnImpactEffect();

            OnExplode();
        }

        protected virtual void OnExplode()
        {
            // Recycles only while the object is still active in the hierarchy.
            if (gameObject.activeInHierarchy)
            {
                gameObject.Recycle();
            }
        }

        /// <summary>
        /// Push-back needs a non-zero strength, a hit not marked dodged and a non-zero value; it
        /// pushes along damage.direction, which Update keeps pointed along travel.
        /// </summary>
        protected virtual void DoDamage(GameObject damageTarget)
        {

            Hitable hitObj = damageTarget.GetComponent<Hitable>();
            if (hitObj != null)
            {
                if (damage != null)
                {

                    bool dodged = hitObj.TakeDamage(damage, parentObject, true);
                    if (pushBackStrength != 0f)
                    {
                        if (!damage.dodged)
                        {

                            if (damage.value != 0f)
                            {
                                CharController cc = hitObj.GetComponent<CharController>();
                                if (cc != null)
                                {
                                    cc.PushBack(damage.direction, pushBackStrength, 1f);
                                }
                            }
                        }

                    }


                    if (hitSoundEffectType != SoundEffectType.None)
                    {
                        Common.ObjectManager.ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(hitSoundEffectType, transform.position, soundChannelType);
                    }
                }
                else
                {
                    Common.Util.Logger.LogError("Damage: " + parentObject.name, Common.Util.LoggerCategory.NO_CATEGORY);
                }
            }
            else
            {
                Common.Util.Logger.Log("Missile Target has no hitObj", Common.Util.LoggerCategory.NO_CATEGORY);
            }
        }

        protected void SpawnImpactEffect()
        {
            if (ImpactEffect == null)
                return;

            GameObject effect = ImpactEffect.Spawn(transform.position, transform.rotation);
            // Moves the spawned effect and its children to layer 0.
            NGUITools.SetLayer(effect, 0);
        }

        /// <summary>
        /// A push strength of 0, the default, turns push-back off in DoDamage.
        /// </summary>
        public void SetDamage(Damage newDamage, float pushBackStrength = 0)
        {
            damage = newDamage;
            this.pushBackStrength = pushBackStrength;
        }
    }
}
