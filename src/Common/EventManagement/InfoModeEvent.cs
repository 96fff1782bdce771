using System.Collections.Generic;
using UnityEngine;

namespace Common.EventManagement
{
	/// <summary>
	/// Info mode opens (Spawn) or closes (Destroy); spawners add the overlays they made to the
	/// list the info mode handed in.
	/// </summary>
	public class InfoModeEvent : GameEvent
	{
		private readonly InfoModeEventType type;

		private readonly List<GameObject> instances;

		public InfoModeEvent(InfoModeEventType type, ref List<GameObject> instances)
		{
			this.type = type;
			this.instances = instances;
		}

		public InfoModeEventType Type
		{
			get { return type; }
		}

		public List<GameObject> GetInstances()
		{
			return instances;
		}
	}
}
