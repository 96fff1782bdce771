namespace Common.EventManagement
{
	/// <summary>
	/// Told when a hero's attributes (strength, dexterity, intelligence and what they give) have
	/// changed.
	/// </summary>
	public class AttributeChangedEvent : GameEvent
	{
	}
}
