using UnityEngine;
using System;

/// <summary>
/// Cycles through all animations of the game object.
/// </summary>
public class AnimationShowcase : MonoBehaviour
{
	System.Collections.ArrayList animations;

	int curAnimation = 0;

	void Start ()
	{
		animations = new System.Collections.ArrayList();
		foreach (AnimationState state in animation)
		{
			animations.Add(state.name);
		}
	}

	// Update is called once per frame
	void Update ()
	{
        // The next clip starts by name only once the current one stops. The index wraps to 0 after
        // the last clip.
        if (!animation.isPlaying)
        {
            animation.Play((string)animations[curAnimation]);
            curAnimation++;

            if (curAnimation >= animations.Count)
            {
                curAnimation = 0;
            }
        }
	}
}
