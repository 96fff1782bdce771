/*
 * Swaps a character's idle, walk and attack clips by building a fresh AnimatorOverrideController
 * over the base controller. The replacement clips come from serialized sets chosen by main-hand
 * and off-hand index. GetAttackClipName produces the override keys, and AnimationListener uses the
 * same names to find the clip currently playing.
 */
namespace Game.Core
{
    using UnityEngine;
    using System;
    using Common.Util;
    
    public class AnimationOverride : MonoBehaviour
    {
        public static string idleClipName;
        public static string walkClipName;
        public static string attackClipName;
        public static string offhandClipName;
        public static int NumAttackCombos;

        [Serializable]
        private sealed class AnimationClipOverride
        {
            public AnimationClip idle;
            public AnimationClip walk;
            public AnimationClip[] attacks;
            public AnimationClip[] offhands;
        }

        /// <summary>
        /// Indexed directly by the mainHand and offHand arguments. An index outside the array
        /// throws.
        /// </summary>
        [SerializeField] private AnimationClipOverride[] animationSets;

        public void SetAnimations(Animator anim, int mainHand, int offHand = -1)
        {
            var overrideController = new AnimatorOverrideController();

            // Unwraps an existing override so the new one sits on the base controller instead of
            // on the previous override. Every call therefore starts from the base clips.
            if (anim.runtimeAnimatorController is AnimatorOverrideController)
                overrideController.runtimeAnimatorController = ((AnimatorOverrideController)anim.runtimeAnimatorController).runtimeAnimatorController;
            else 
                overrideController.runtimeAnimatorController = anim.runtimeAnimatorController;
                                    
            // These keys must match clip names used in the base controller.
            overrideController["-Idle"] = animationSets[mainHand].idle;
            overrideController["-WalkUnarmed"] = animationSets[mainHand].walk;

            // Overrides at most four combo clips, and fewer when the set holds fewer. Any slot not
            // filled keeps the base controller's clip.
            for (int i = 0; i < 4; i++)
            {
                if (i >= animationSets[mainHand].attacks.Length)
                    break;
                overrideController[GetAttackClipName(true, i)] = animationSets[mainHand].attacks[i];
            }

            // An offHand of -1 means no off-hand weapon, so the off-hand slots keep the base
            // controller's clips.
            if (offHand != -1)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (i >= animationSets[offHand].offhands.Length)
                        break;

                    overrideController[GetAttackClipName(false, i)] = animationSets[offHand].offhands[i];
                }
            }

            anim.runtimeAnimatorController = overrideController;
            // Rebind re-initialises the Animator after its controller has been replaced.
            anim.Rebind();
        }

        /// <summary>
        /// The combo index is zero-based and the clip names are one-based. For example, (true, 0)
        /// gives "-Attack1" and (false, 3) gives "-Offhand4".
        /// </summary>
        public static string GetAttackClipName(bool mainHand, int comboIndex)
        {
            string handPrefix;
            if (mainHand)
                handPrefix = "-Attack";
            else
                handPrefix = "-Offhand";
            return handPrefix + (comboIndex + 1);
        }
    }
}
