namespace Common.EventManagement
{
	/// <summary>
	/// The active hero changed, or its stats did.
	/// </summary>
	public class HeroChangedEvent : GameEvent
	{
		public readonly Common.Hero.Hero hero;

		public HeroChangedEvent(Common.Hero.Hero hero)
		{
			this.hero = hero;
		}
	}
}
