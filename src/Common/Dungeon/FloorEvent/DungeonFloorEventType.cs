/*
 * Thirteen floor event kinds, AddItem 0 through ChangeSkills 12, in declaration order.
 */
namespace Common.Dungeon.FloorEvent
{
	public enum DungeonFloorEventType
	{
		AddItem,
		RemoveItem,
		UseItem,
		AddUniqueItem,
		RemoveUniqueItem,
		AddCurrency,
		AddCubelets,
		EquipItem,
		UnequipItem,
		MonsterKill,
		AddCostume,
		ChangeCostume,
		ChangeSkills
	}
}
