/*
 * Rolls the character toward the input direction and knocks aside enemies it passes. SetParams,
 * called once, aims the move, sets its duration and animation speed, and records for each target
 * along the path the fraction of the path at which the roll reaches it. OnUpdate runs each frame
 * from the Move base class, compares the eased progress with those fractions and handles each
 * target once.
 */
using System.Collections.Generic;

using UnityEngine;
using Game.Core;
using Game.Util;
using Game.Gameplay;
using Game.UI;
using Helpers;
namespace Game.Skill
{
    public class DodgeRollAction : Move
    {
        private SkillLevel sl;
        protected struct Hit
        {
            public float DotProduct;
            public Collider Target;
        }
        private List<Hit> hit;
        private Damage damage;

        protected Vector3 FlatRight;
        protected Vector3 FlatForward;
		

        protected override void Awake()
        {
            base.Awake();

            // The same curve maps elapsed time to the progress that OnUpdate compares with each
            // target's fraction.
            speedCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        }
		
        public void SetParams(SkillLevel sl)
        {
            this.sl = sl;

            Vector3 targetPos = GameManagerBase.GetInstance().InputManager.GetWorldSpaceAxis();
            // With no input the roll goes straight ahead; otherwise the input is normalized so the
            // target lies exactly maxRange away.
            if (targetPos.sqrMagnitude == 0)
            {
                targetPos = transform.forward;
            }
            else
            {
                targetPos.Normalize();
            }
            SetTarget(transform.position + targetPos * sl.maxRange);

            FlatRight = transform.right;
            FlatForward = transform.forward;
            FlatForward.y = 0;
            FlatRight.y = 0;

            // Fixed speed of 30 units per second, so a maxRange of 6 gives 0.2 s.
            moveDuration = sl.maxRange / 30;
            float durationPercentage = 0.625f;

            GetComponent<CharController>().PlayAnimation(CharacterAnimations.DODGE_ROLL, 1.0f, true);

            // With moveDuration 0.2 this is 1/0.2*0.625 = 3.125, so the animator speed is set to
            // 0.32.
            float animationDuration = 1.0f / moveDuration * durationPercentage;
            GetComponent<CharController>().model.GetComponent<Animator>().SetFloat(CharController.animationHashes.animSpeedHash, 1.0f / animationDuration);

            Vector3 from2To = targetPosition - startPosition;
            float distSq = from2To.sqrMagnitude;
            Vector3 from2ToMax = from2To;

            var hitRadius = TargetHelper.GetColliderRadius(this.collider, 1.0f) * 1.5f;
            var targets = TargetHelper.GetTargets(from2ToMax, hitRadius, transform, new string[] {
                StringTable.GetString2(59735),
                StringTable.GetString2(81831)
                });

            hit = new List<Hit>();

            foreach (var go in targets)
            {
                Hit h = new Hit();
                h.Target = go;
                Vector3 dir = (go.transform.position - startPosition);

                // The target's offset projected onto the path, divided by the squared path length,
                // gives the fraction of the roll at which the roller draws level: 3 units along a
                // 6-unit path gives 0.5.
                h.DotProduct = Vector3.Dot(from2To, dir) / distSq;
                hit.Add(h);
            }
        }
		
        protected override void OnTargetReached()
        {
            base.OnTargetReached();
        }

        protected override void OnUpdate(float lerp)
        {
            base.OnUpdate(lerp);

            float progress = speedCurve.Evaluate(Mathf.Clamp01((Time.time - startTime) / moveDuration));

            for (int i = 0; i < hit.Count; ++i)
            {
                // Targets destroyed during the roll compare equal to null and are dropped; i--
                // keeps the loop from skipping the next entry.
                if (hit[i].Target == null)
                {
                    hit.RemoveAt(i);
                    i--;
                    continue;
                }

                if (progress >= hit[i].DotProduct)
                {
                    Collider collider = hit[i].Target;
                    CharController charController = collider.GetComponent<CharController>();

                    damage = Skill.CalculateDamage(gameObject, sl.baseDamage, sl.damageRatio, DamageType.PHYSICAL);

                    if (charController != null)
                    {
                        Vector3 toTarget = collider.transform.position - transform.position;
                        toTarget.y = 0;
                        Vector3 otherDir = FlatRight;
                        // The cross product's y is negative for targets right of forward: toTarget
                        // (1,0,0) with forward (0,0,1) gives -1. Such targets are pushed right,
                        // and targets on the left are pushed left.
                        if (Vector3.Cross(toTarget, FlatForward).y > 0)
                        {
                            otherDir = -otherDir;
                        }

                        // The push is mostly sideways, with a quarter of it forward.
                        otherDir = otherDir * 0.75f + FlatForward * 0.25f;

                        charController.PushBack(otherDir, 3.0f, 2.0f);
						
						damage.direction = toTarget;
                    }

                    var hitable = collider.GetComponent<Hitable>();
                    if (hitable != null)
                    {
                        // TakeDamage runs here only for hitables without a CharController;
                        // characters get the push and the damage direction instead.
                        if (charController == null)
                        {
                            bool dead = hitable.TakeDamage(damage, gameObject);
                        }
                    }

                    // Removing the entry means each target is handled at most once per roll.
                    hit.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
