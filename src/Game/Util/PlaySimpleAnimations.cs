using UnityEngine;

namespace Game.Util
{
	/// <summary>
	/// Plays the object's animation while enabled (a start room teleporter's effect).
	/// </summary>
	public class PlaySimpleAnimations : MonoBehaviour
	{
		void OnEnable()
		{
			Animation animation = GetComponent<Animation>();
			if (animation != null)
			{
				animation.Play();
			}
		}

		void OnDisable()
		{
			Animation animation = GetComponent<Animation>();
			if (animation != null)
			{
				animation.Stop();
			}
		}
	}
}
