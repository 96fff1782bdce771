/*
 * Holds a delegate through which listeners get this dispatcher and a list of NPC objects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.NPC
{
	public class NPCEventDispatcher : MonoBehaviour
	{
		public delegate void NPCGroupEvent(NPCEventDispatcher npcEventDispatcher, List<GameObject> npcs);

		public NPCGroupEvent onNPCsAdded;
	}
}
