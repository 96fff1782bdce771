/*
 * Eight currency source kinds numbered 0 to 7 in declaration order.
 */
namespace Common.Tracking
{
	public enum GainedCurrencyFrom
	{
		DungeonComplete,
		ChestOpened,
		MysteryBox,
		DungeonFirstTimeReward,
		BoughtWithSkulls,
		BoughtWithRealMoney,
		SoldUniqueItem,
		SoldItem
	}
}
