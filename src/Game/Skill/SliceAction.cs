/*
 * Performs a spinning slash. After the cast animation triggers, Stun is applied to the caster and
 * the model spins each frame. 0.3 seconds later, Trigger damages and buffs the targets in range,
 * undoes the stun and rotation, and destroys the component. OnDestroy calls Trigger if it has not
 * run, so the hit still lands when the 0.8-second timeout ends the skill first.
 */
using Common;
using Common.Util;
using Game.Buff;
using Game.Core;
using Game.Util;
using UnityEngine;

namespace Game.Skill
{
    public class SliceAction : SkillActionWithEffectTrigger
    {
        private float startTime;
        private GameObject meshObject;
        /// <summary>
        /// Set by DoAction; while true, Update spins the model and checks the 0.3-second delay.
        /// </summary>
        private bool spun;
        /// <summary>
        /// Guards Trigger so the hit happens once, whether reached from Update or OnDestroy.
        /// </summary>
        private bool triggered;  

        public SliceAction() : base()
        {
        }

        public override void SetParams(GameObject prefab, SkillLevel skillLevel)
        {
            this.spun = false;
            base.SetParams(prefab, skillLevel);
        }

        protected override CharacterAnimations AnimationType
        {
            get { return CharacterAnimations.CAST1; }
        }

        void Start()
        {
            meshObject = this.GetPlayerController().GetModel();
            // Shorter than the base 1.5 seconds; since this skill is not instant, the timeout
            // destroys the component without re-enabling movement.
            this.MaxDuration = 0.8f;

            if (Controller is PlayerController)
            {
                GameObject castEffect = GameObject.Instantiate(ResourceUtil.Load<GameObject>("Prefabs/GameplayObjects/Casting_sword_arms_up", false), transform.position, transform.rotation) as GameObject;
                castEffect.transform.parent = transform;
            }
        }

        protected override void DoAction()
        {
            this.startTime = Time.time;

            GameObject slashObject = GameObject.Instantiate(EffectPrefab, transform.position, transform.rotation) as GameObject;
            slashObject.transform.parent = transform;
            
            // Paired with UnStun in Trigger.
            GetComponent<CharController>().Stun(0f);
            this.spun = true;
        }

        protected override void Update()
        {
            if (this == null)
                return;
            
            base.Update();

            if (spun)
            {
                // At 1200 degrees per second, the 0.3-second delay covers one full 360-degree turn
                // before the hit.
                meshObject.transform.Rotate(Vector3.up, -1200f * Time.deltaTime);
                if (Time.time - this.startTime >= 0.3f)
                    Trigger();
            }
        }

        private void Trigger()
        {
            this.triggered = true;

            TargetHelper.GetTargets(HitColliders, Level.maxRange, this.transform.position, this.tag, false);
            foreach (Collider target in this.HitColliders)
            {
                // Damage is computed per target, and its value also seeds the AxeBuff alongside
                // the level's base duration.
                Damage damage = Skill.CalculateDamage(gameObject, this.Level, DamageType.PHYSICAL);
                Hitable hitable = target.GetComponent<Hitable>();
                if (hitable != null)
                    hitable.TakeDamage(damage, null, true, false);
                CharController targetController = target.GetComponent<CharController>();
                if (targetController != null)
                {
                    BuffController buffController = targetController.GetBuffController();
                    buffController.AddBuff("AxeBuff", new float[] { damage.value, this.Level.baseDuration });
                }
            }
            
            GetComponent<CharController>().UnStun();
            // Restores the model's facing after the spin.
            meshObject.transform.localEulerAngles = Vector3.zero;
            GameObject.Destroy(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (!triggered)
                Trigger(); // Just in case Animator won't trigger the ending event.
        }
    }
}
