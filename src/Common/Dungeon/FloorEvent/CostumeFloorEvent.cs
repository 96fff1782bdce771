namespace Common.Dungeon.FloorEvent
{
	/// <summary>
	/// The floor event of a costume found or changed (DungeonFloorEventType.AddCostume, ChangeCostume).
	/// </summary>
	public class CostumeFloorEvent
	{
	}
}
