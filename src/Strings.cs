/// <summary>
/// Names the game looks things up by: the groups of a dungeon floor's objects and a setting
/// kept on the device.
/// </summary>
public static class Strings
{
	public const string HIGHSCORE_DIFFICULTY = "highscore_difficulty";
	public const string backgroundObjectsGroupName = "Background";
	public const string loreObjectsGroupName = "Lore";
	public const string tutorialObjectsGroupName = "Tutorial";
}
