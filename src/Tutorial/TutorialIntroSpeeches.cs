using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tutorial
{
	/// <summary>
	/// The intro's speeches, in order; each names the behaviours that go on with it. Clear drops
	/// the speeches when the intro is skipped.
	/// </summary>
	public class TutorialIntroSpeeches : MonoBehaviour
	{
		[Serializable]
		public class IntroSpeech
		{
			public List<Behaviour> enableBehaviours = new List<Behaviour>();
		}

		public List<IntroSpeech> speeches = new List<IntroSpeech>();

		public void Clear()
		{
			speeches.Clear();
		}
	}
}
