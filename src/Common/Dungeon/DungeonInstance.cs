namespace Common.Dungeon
{
	/// <summary>
	/// A run of a dungeon, made from its blueprint.
	/// </summary>
	public class DungeonInstance
	{
		private DungeonBlueprint blueprint;

		public DungeonInstance(DungeonBlueprint blueprint)
		{
			this.blueprint = blueprint;
		}
	}
}
