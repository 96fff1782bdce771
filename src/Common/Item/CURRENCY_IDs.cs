/*
 * GOLD 0, SOULS 1, SKULLS 2, XP explicitly 4, leaving 3 unnamed.
 */
namespace Common.Item
{
	public enum CURRENCY_IDs
	{
		GOLD,
		SOULS,
		SKULLS,
		XP = 4
	}
}
