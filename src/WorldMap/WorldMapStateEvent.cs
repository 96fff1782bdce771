/*
 * Announces a WorldMapState, using the state value itself as the event type and carrying no other
 * data.
 */
using Common.EventManagement;

namespace WorldMap
{
	public class WorldMapStateEvent : GameEventWithType<WorldMapState>
	{
		public WorldMapStateEvent(WorldMapState state) : base(state)
		{
		}
	}
}
