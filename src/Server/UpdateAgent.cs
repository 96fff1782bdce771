using System.Collections.Generic;
using UnityEngine;

namespace Server
{
	/// <summary>
	/// Drives the Updateables added to it once a frame, on the server's singleton object.
	/// </summary>
	public class UpdateAgent : MonoBehaviour
	{
		private readonly List<Updateable> updateables = new List<Updateable>();

		public void Add(Updateable updateable)
		{
			updateables.Add(updateable);
		}

		public void Remove(Updateable updateable)
		{
			updateables.Remove(updateable);
		}

		private void Update()
		{
			foreach (Updateable updateable in updateables.ToArray())
			{
				updateable.Update();
			}
		}
	}
}
