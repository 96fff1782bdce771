using System;
using UnityEngine;

namespace Cutscene
{
	/// <summary>
	/// One step of a cutscene: a move of the cutscene's object, then the methods to execute.
	/// </summary>
	[Serializable]
	public class CutsceneAnimation
	{
		public float moveSpeed = 10f;

		public Transform moveFrom;

		public Transform moveTo;

		public CutsceneMethod executeMethod = new CutsceneMethod();
	}
}
