using Game.NPC;
using UnityEngine;

namespace Common.EventManagement
{
	/// <summary>
	/// A monster died: its object, its blueprint and where the player stood at that moment.
	/// </summary>
	public class MonsterKillEvent : GameEvent
	{
		public GameObject MonsterObject { get; private set; }

		public NPCInfo Monster { get; private set; }

		public Vector3 PlayerPosition { get; private set; }

		public MonsterKillEvent(GameObject monsterObject, NPCInfo monster, Vector3 playerPosition)
		{
			MonsterObject = monsterObject;
			Monster = monster;
			PlayerPosition = playerPosition;
		}
	}
}
