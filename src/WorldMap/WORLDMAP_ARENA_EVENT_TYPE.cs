/*
 * One arena event kind fixed at 0, unlike the dungeon enum's ARENA_SELECTED, which is 2.
 */
using UnityEngine;

namespace WorldMap
{
	public enum WORLDMAP_ARENA_EVENT_TYPE
	{
		ARENA_SELECTED = 0
	}
}
