/*
 * Plays the listed legacy animation clips in order and loops back to the start, queuing each clip
 * a random number of times before moving to the next.
 */
using System;
using UnityEngine;

namespace Game.Gameplay
{
    [Serializable]
    public class RandomAnimationEntry
    {
        public string animation;
        public int min;
        public int max;
    }

    public class RandomAnimation : MonoBehaviour
    {
        public RandomAnimationEntry[] animations;
        private int currentIndex;

        private void Start()
        {
            SetAnimation(0);
        }

        private void Update()
        {
            if (!animation.isPlaying)
            {
                int index = currentIndex + 1;
                if (index >= animations.Length)
                    index = 0;

                SetAnimation(index);
            }
        }

        private void SetAnimation(int index)
        {
            currentIndex = index;
            for (int reps = CalculateNumberOfRepetitions(index); reps > 0; reps--)
            {
                AnimationState queued = animation.PlayQueued(animations[index].animation);
            }
        }

        private int CalculateNumberOfRepetitions(int index)
        {
            // Integer Random.Range excludes max, so min 2 and max 5 give 2 to 4 repetitions; a
            // count of 0 queues nothing, and the next Update advances again.
            return UnityEngine.Random.Range(animations[index].min, animations[index].max);
        }
    }
}
