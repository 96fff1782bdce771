/*
 * Wraps a world-map arena event type and the arena node involved. ArenaId reads the id from that
 * node and returns -1 when the node is null.
 */
using Common.EventManagement;

namespace WorldMap
{
	public class WorldMapArenaEvent : GameEventWithType<WORLDMAP_ARENA_EVENT_TYPE>
	{
		private WorldMapArenaNode arenaNode;

		public int ArenaId
		{
			get
			{
				int arenaId;
				if (this.arenaNode != null)
				{
					arenaId = this.arenaNode.ArenaId;
				}
				else
				{
					arenaId = -1;
				}
				return arenaId;
			}
		}

		public WorldMapArenaNode ArenaNode
		{
			get
			{
				return this.arenaNode;
			}
		}

		public WorldMapArenaEvent(WORLDMAP_ARENA_EVENT_TYPE eventType, WorldMapArenaNode arenaNode) : base(eventType)
		{
			this.arenaNode = arenaNode;
		}
	}
}
