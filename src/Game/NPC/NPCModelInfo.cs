/*
 * Configures a spawned NPC once, then removes itself. AttachNavMeshAgentAndDestroy reads the NPC's
 * blueprint speed and randomizes it. It passes that speed and the steering settings to
 * NPCController and BaseAI, and adds a NavMeshAgent sized from the capsule collider. It then
 * applies the clip overrides to the model's Animator and resets attack animation lengths from the
 * same overrides. The clipOverrides array is shared by both animation steps.
 */
using UnityEngine;
using System.Linq;
using Game.AI;
using Game.Core;
using Game.Core.Attacks;
using Game.Gameplay;
using Blueprint.Factory;

namespace Game.NPC
{
    public class NPCModelInfo : MonoBehaviour {
        public Game.Core.NPCController.NPCCategory category;

        [System.Serializable]
        private sealed class AnimationClipOverride {
            public string clipName;
            public AnimationClip overrideWith;
        }

        public GameObject Model;
        public GameObject DeathModel;
        public GameObject DeathModelLowQuality;
        public GameObject ProjectileSpawnAnchor;

        public bool highAttackPriority;
        public bool notDeactivatedByAIManager;
        public float acceleration = 8.0f;
        public float angularSpeed = 1500.0f;
        public float pushBackScale = 1.0f;
        public float stoppingDistance;
        /// <summary>
        /// Base speed is scaled by a random factor between 1/speedVariation and speedVariation, so
        /// 1.1 gives about 0.909 to 1.1.
        /// </summary>
        public float speedVariation = 1.1f;
        public float angularSpeedVariation = 1.1f;

        /// <summary>
        /// By default every input from 0 to 1 maps to 1.
        /// </summary>
        public AnimationCurve angleToSpeed = AnimationCurve.Linear(0.0f, 1.0f, 1.0f, 1.0f);

        [SerializeField]
        private AnimationClipOverride[] clipOverrides;

        public bool avoidOthersWhileSteering = true;
		
        public void AttachNavMeshAgentAndDestroy() {
            // Get movement speed from NPCInfo
            var om = Common.ObjectManager.ObjectManagerHub.Instance;
            var instance = om.Static;
            var factory = instance.NPCFactory;
            // The blueprint is looked up by the GameObject's name, so that name must match an NPC
            // blueprint key.
            var info = factory.GetBlueprint(gameObject.name);
            var npcInfo = (NPCInfo)info;
            float baseSpeed = npcInfo.movementSpeed;

            // For example, movementSpeed 5 with variation 1.1 becomes a value between about 4.55
            // and 5.5, and the same value goes to both the controller and the agent.
            baseSpeed *= Random.Range(1.0f / speedVariation, speedVariation);
            NPCController npcController = GetComponent<NPCController>();
            npcController.SetBaseMovementSpeed(baseSpeed);
            npcController.SetAngleToSpeedCurve(angleToSpeed);

            npcController.pushBackScale = pushBackScale;
            BaseAI baseAI = GetComponent<BaseAI>();
            baseAI.avoidOthersWhileSteering = avoidOthersWhileSteering;

            NavMeshAgent navMeshAgent = gameObject.AddComponent<NavMeshAgent>();
            if (navMeshAgent != null) {
                navMeshAgent.speed = baseSpeed;
                navMeshAgent.acceleration = acceleration;
                // Angular speed gets its own random factor, independent of the speed roll.
                navMeshAgent.angularSpeed = angularSpeed * Random.Range(1.0f / angularSpeedVariation, angularSpeedVariation);
                navMeshAgent.stoppingDistance = stoppingDistance;
                navMeshAgent.baseOffset = 0.0f;

                if (gameObject.collider as CapsuleCollider != null) {
                    // copy radius, height from existent capsule collider
                    CapsuleCollider capsuleCollider = gameObject.collider as CapsuleCollider;
                    navMeshAgent.radius = capsuleCollider.radius;
                    // The height comes from world-space bounds, so it includes scaling, while the
                    // radius is the collider's own value.
                    navMeshAgent.height = capsuleCollider.bounds.size.y;
                } else {
                    Common.Util.Logger.LogError(gameObject.name + ": No capsule collider associated to GameObject. Field kept at default values", Common.Util.LoggerCategory.NO_CATEGORY);
                }

                ApplyAnimationOverrides();

                {
                    // override attack animation lengths
                    CombatController combatController = GetComponent<CombatController>();
                    foreach (BaseAttack attack in combatController.Attacks)
                    {
                        // animationIndex counts from 0 while clip names count from 1 with a "0"
                        // prefix, so index 0 matches "Anim_Attack_01".
                        int idx = attack.animationIndex + 1;
                        foreach (var clipOverride in clipOverrides)
                        {
                            if (clipOverride.clipName == string.Format("Anim_Attack_0{0}", idx))
                            {
                                // If several overrides share a name, the last one sets the length.
                                attack.attackAnimationLength = clipOverride.overrideWith.length;
                            }
                        }
                    }
                }

                // Only this component is removed, and the configured NPC stays.
                Destroy(this);
            } else {
                // If the agent cannot be added, the whole NPC object is destroyed.
                Common.Util.Logger.LogError("Failed to add NavMeshAgent to " + gameObject.name + ".", Common.Util.LoggerCategory.NO_CATEGORY);
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Wraps the Animator's currently assigned controller in an override controller that swaps
        /// each named clip, then assigns the wrapper back.
        /// </summary>
        public void ApplyAnimationOverrides() {
            Animator animator = Model.GetComponent<Animator>();
            AnimatorOverrideController aoc = new AnimatorOverrideController();
            aoc.runtimeAnimatorController = animator.runtimeAnimatorController;
            foreach(AnimationClipOverride clipOverride in clipOverrides) {
                aoc[clipOverride.clipName] = clipOverride.overrideWith;
            }
            animator.runtimeAnimatorController = aoc;
        }
    }
}
