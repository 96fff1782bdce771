/*
 * Performs a ground stomp that keeps movement and skill use locked through the inherited base
 * behaviour. SetParams supplies the prefabs and reads knock-up height and stomp time from the
 * start prefab's StompParams. Start plays the animation and spawns the start effect, plus a camera
 * shake for players. Stomp fires once, on the frame ElapsedTime passes stompTime, or from
 * OnDestroy if the skill ends before then.
 */
using UnityEngine;
using Game.Buff;
using Game.Core;
using Game.Util;
using Common.Util;
using Game.Gameplay;

namespace Game.Skill
{
    public class StompAction : SkillDisablesPlayerMovement
    {
        private GameObject startPrefab;
        private GameObject impactPrefab;
        private GameObject cameraShakePrefab;
        private SkillLevel skillLevel;

        private float _lastTime;
        private bool _hasStomped;

        private float knockUpHeight = 2f;
        private float stompTime = 0.875f;

        public StompAction() : base()
        {
        }

        public void SetParams(SkillLevel skillLevel, GameObject startPrefab, GameObject impactPrefab, GameObject cameraPrefab)
        {
            this.skillLevel = skillLevel;
            this.impactPrefab = impactPrefab;
            this.startPrefab = startPrefab;
            this.cameraShakePrefab = cameraPrefab;

            // startPrefab must carry a StompParams component; its values replace the defaults
            // above.
            StompParams sp = startPrefab.GetComponent<StompParams>();
            knockUpHeight = sp.knockUpHeight;
            stompTime = sp.stompTime;
        }

        protected void Start()
        {
            Controller.PlayAnimation(Game.Core.CharacterAnimations.STOMP, 1f, true);

            GameObject prefabInstance = GameObject.Instantiate(startPrefab, transform.position, transform.rotation) as GameObject;
            prefabInstance.transform.parent = transform;
            if (Controller is PlayerController)
            {
                prefabInstance = GameObject.Instantiate(cameraShakePrefab, transform.position, transform.rotation) as GameObject;
                prefabInstance.transform.parent = transform;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (this == null)
                return;
            
            // Covers a stompTime longer than MaxDuration or an early SkillAttackEnded: the stomp
            // still lands as the component goes away.
            if (!_hasStomped)
                Stomp();
        }

        protected override void Update()
        {
            base.Update();

            if (this.ElapsedTime > stompTime)
            {
                // Fires only on the crossing frame: with stompTime 0.875, frames at 0.86 then 0.88
                // see a previous time at or below the threshold and a current one above it.
                if (_lastTime <= stompTime && !_hasStomped)
                    Stomp();
            }
            _lastTime = this.ElapsedTime;
        }

        private void Stomp()
        {
            this._hasStomped = true;

            GameObject.Instantiate(impactPrefab, transform.position, transform.rotation);
            TargetHelper.GetTargets(HitColliders, skillLevel.maxRange, transform.position, tag, false);
            foreach (Collider target in this.HitColliders)
            {
                Hitable hitable = target.GetComponent<Hitable>();
                if (hitable == null)
                    continue;
                
                // Unlike the other skills here, the caster is passed as the damage source. Units
                // whose TakeDamage returns false get a StompBuff when they have a CharController,
                // and a knock-up in either case.
                if (!hitable.TakeDamage(Skill.CalculateDamage(gameObject, skillLevel, DamageType.PHYSICAL), gameObject, true, false))
                {
                    CharController targetController = target.GetComponent<CharController>();
                    if (targetController != null)
                    {
                        BuffController buffController = targetController.GetBuffController();
                        buffController.AddBuff("StompBuff", new float[] { skillLevel.baseDuration });
                    }
                    Knockup knockup = target.gameObject.AddComponent<Knockup>();
                    knockup.SetHeight(knockUpHeight);
                }
            }
        }
    }
}
