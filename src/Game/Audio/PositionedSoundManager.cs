using System.Collections.Generic;
using UnityEngine;

namespace Game.Audio
{
	/// <summary>
	/// Keeps the positioned sounds of the scene that are alive.
	/// </summary>
	public class PositionedSoundManager : MonoBehaviour
	{
		private List<PositionedSound> sounds = new List<PositionedSound>();

		public void Add(PositionedSound sound)
		{
			if (!sounds.Contains(sound))
			{
				sounds.Add(sound);
			}
		}

		public void Remove(PositionedSound sound)
		{
			sounds.Remove(sound);
		}
	}
}
