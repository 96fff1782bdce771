/*
 * Eight objective kinds numbered 0 to 7 in declaration order.
 */
namespace Common.Quest
{
	public enum QuestObjectiveType
	{
		KILL_MONSTER,
		KILL_MONSTER_TYPE,
		UPGRADE_BUILDING,
		GAIN_CURRENCY,
		CRAFT_ITEMS,
		KILL_MONSTER_ANY,
		CRAFT_ITEMS_ANY,
		OPEN_CHESTS
	}
}
