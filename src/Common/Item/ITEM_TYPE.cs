/*
 * Ten item type members, DEFAULT 0 through SKILLBOOK 9, in declaration order.
 */
namespace Common.Item
{
	public enum ITEM_TYPE
	{
		DEFAULT,
		USEABLE,
		EQUIPABLE,
		KEY,
		ORB,
		GEM,
		CHEST,
		CUBELET,
		COMBINABLE,
		SKILLBOOK
	}
}
