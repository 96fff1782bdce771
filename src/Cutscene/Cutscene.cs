using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cutscene
{
	/// <summary>
	/// A scripted sequence on its object (a camera): its animations play one after another. Each
	/// moves the object from moveFrom to moveTo at moveSpeed, then runs its executeMethod listeners
	/// and waits until each has called back. Played in reverse, the animations run last to first
	/// and each moves from moveTo to moveFrom. onFinished runs at the end.
	/// </summary>
	public class Cutscene : MonoBehaviour
	{
		public List<CutsceneAnimation> animations = new List<CutsceneAnimation>();

		public bool playReverse;

		public Action onFinished;

		public void Play()
		{
			StartCoroutine(PlayAnimations());
		}

		private IEnumerator PlayAnimations()
		{
			for (int i = 0; i < animations.Count; i++)
			{
				CutsceneAnimation animation = animations[playReverse ? animations.Count - 1 - i : i];
				Transform from = playReverse ? animation.moveTo : animation.moveFrom;
				Transform to = playReverse ? animation.moveFrom : animation.moveTo;
				if (to != null)
				{
					Vector3 start = from != null ? from.position : transform.position;
					Quaternion startRotation = from != null ? from.rotation : transform.rotation;
					Vector3 end = to.position;
					Quaternion endRotation = to.rotation;
					float distance = Vector3.Distance(start, end);
					float duration = animation.moveSpeed > 0f ? distance / animation.moveSpeed : 0f;
					for (float t = 0f; t < duration; t += Time.deltaTime)
					{
						transform.position = Vector3.Lerp(start, end, t / duration);
						transform.rotation = Quaternion.Slerp(startRotation, endRotation, t / duration);
						yield return null;
					}
					transform.position = end;
					transform.rotation = endRotation;
				}
				animation.executeMethod.Run();
				while (animation.executeMethod.Pending > 0)
				{
					yield return null;
				}
			}
			if (onFinished != null)
			{
				onFinished();
			}
		}
	}
}
