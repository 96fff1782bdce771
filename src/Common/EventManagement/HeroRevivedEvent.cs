using Common.Hero;

namespace Common.EventManagement
{
	/// <summary>
	/// The active hero was revived, paid with amount of the cost type.
	/// </summary>
	public class HeroRevivedEvent : GameEvent
	{
		public readonly ReviveCostType costType;
		public readonly int amount;

		public HeroRevivedEvent(ReviveCostType costType, int amount)
		{
			this.costType = costType;
			this.amount = amount;
		}
	}
}
