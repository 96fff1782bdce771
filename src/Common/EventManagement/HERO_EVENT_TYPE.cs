namespace Common.EventManagement
{
	/// <summary>
	/// What happened to the active hero: an item put on or taken off, a skill learnt.
	/// </summary>
	public enum HERO_EVENT_TYPE
	{
		EQUIP,
		UNEQUIP,
		LEARN_SKILL
	}
}
