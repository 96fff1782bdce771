using System.Collections.Generic;
using UnityEngine;

namespace Game.Audio
{
	/// <summary>
	/// The sound pack prefab's list of sound effect types and their clips.
	/// </summary>
	public class SoundMappingsList : MonoBehaviour
	{
		public List<SoundEffectTypeMapping> soundMappings = new List<SoundEffectTypeMapping>();
	}
}
