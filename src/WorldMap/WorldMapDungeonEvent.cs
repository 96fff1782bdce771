/*
 * Carries a world-map dungeon event whose type depends on the constructor used. The
 * area-and-dungeon overload sets DUNGEON_SELECTED, the arena overload sets ARENA_SELECTED, and the
 * third takes any type with only a dungeon node. Fields that a constructor does not set stay null,
 * so readers must check the event type before using DungeonNode, Area or ArenaNode.
 */
using Common.EventManagement;

namespace WorldMap
{
	public class WorldMapDungeonEvent : GameEventWithType<WORLDMAP_DUNGEON_EVENT_TYPE>
	{
		private WorldMapDungeonNode dungeonNode;

		private WorldMapArea area;

		private WorldMapArenaNode arenaNode;

		public WorldMapDungeonNode DungeonNode
		{
			get
			{
				return this.dungeonNode;
			}
		}

		public WorldMapArea Area
		{
			get
			{
				return this.area;
			}
		}

		public WorldMapArenaNode ArenaNode
		{
			get
			{
				return this.arenaNode;
			}
		}

		public WorldMapDungeonEvent(WorldMapArea area, WorldMapDungeonNode dungeonNode) : base(WORLDMAP_DUNGEON_EVENT_TYPE.DUNGEON_SELECTED)
		{
			this.dungeonNode = dungeonNode;
			this.area = area;
		}

		public WorldMapDungeonEvent(WorldMapArenaNode arenaNode) : base(WORLDMAP_DUNGEON_EVENT_TYPE.ARENA_SELECTED)
		{
			this.arenaNode = arenaNode;
		}

		public WorldMapDungeonEvent(WORLDMAP_DUNGEON_EVENT_TYPE eventType, WorldMapDungeonNode dungeonNode) : base(eventType)
		{
			this.dungeonNode = dungeonNode;
		}
	}
}
