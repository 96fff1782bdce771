using Village.Buildings;

namespace Common.EventManagement
{
	/// <summary>
	/// A building's upgrade succeeded or failed.
	/// </summary>
	public class BuildingEvent : GameEventWithType<BUILDING_EVENT>
	{
		private readonly Building building;

		public BuildingEvent(BUILDING_EVENT eventType, Building building) : base(eventType)
		{
			this.building = building;
		}

		public Building Building
		{
			get { return building; }
		}
	}
}
