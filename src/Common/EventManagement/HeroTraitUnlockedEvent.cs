namespace Common.EventManagement
{
	/// <summary>
	/// One of the active hero's traits was unlocked (HeroTraitUnlocker).
	/// </summary>
	public class HeroTraitUnlockedEvent : GameEvent
	{
	}
}
