using Common.Item;

namespace Common.EventManagement
{
	/// <summary>
	/// The active hero equipped or unequipped an item (the item), or learnt a skill (no item).
	/// </summary>
	public class HeroEvent : GameEventWithType<HERO_EVENT_TYPE>
	{
		public readonly EquipableItem item;

		public HeroEvent(HERO_EVENT_TYPE eventType, EquipableItem item) : base(eventType)
		{
			this.item = item;
		}
	}
}
