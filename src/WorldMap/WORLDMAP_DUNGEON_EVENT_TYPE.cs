/*
 * Dungeon event kinds numbered 0 to 2, where ARENA_SELECTED is 2, unlike the arena enum's 0.
 */
using UnityEngine;

namespace WorldMap
{
	public enum WORLDMAP_DUNGEON_EVENT_TYPE
	{
		ELITE_DUNGEON_COOLDOWN_OVER,
		DUNGEON_SELECTED,
		ARENA_SELECTED
	}
}
