namespace Common.EventManagement
{
	/// <summary>
	/// The family tree's news about one trait path: an upgrade or a special trait unlock, done or
	/// failed.
	/// </summary>
	public class FamilyTreeEvent : GameEventWithType<TreeEventType>
	{
		public readonly int PathId;

		public FamilyTreeEvent(TreeEventType eventType, int pathId) : base(eventType)
		{
			PathId = pathId;
		}
	}
}
