using Common.Item;

namespace Common.EventManagement
{
	/// <summary>
	/// A chest was opened with the key of keyId.
	/// </summary>
	public class ChestEvent : GameEvent
	{
		public readonly ChestEventType type;
		public readonly Chest chest;
		public readonly int keyId;

		public ChestEvent(ChestEventType type, Chest chest, int keyId)
		{
			this.type = type;
			this.chest = chest;
			this.keyId = keyId;
		}
	}
}
