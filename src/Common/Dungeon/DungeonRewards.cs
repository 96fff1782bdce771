using System;

namespace Common.Dungeon
{
	/// <summary>
	/// A reward a dungeon shows on its panel (DungeonUIData); its contents are not read here.
	/// </summary>
	[Serializable]
	public class DungeonRewards
	{
	}
}
