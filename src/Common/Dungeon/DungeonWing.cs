using Common.Util;

namespace Common.Dungeon
{
	/// <summary>
	/// A wing of a dungeon run, by its index among the dungeon's trials.
	/// </summary>
	public class DungeonWing
	{
		public readonly int index;

		public DungeonWing(int index)
		{
			this.index = index;
		}

		/// <summary>The wing's name with its number from 1, as the start room shows it.</summary>
		public string GetWingNumberAndNameText()
		{
			return LocaUtil.GetText(LocaKeys.ui.START_ROOM_WING_NAME, new string[] { "%NUMBER%", (index + 1).ToString() });
		}
	}
}
