/// <summary>
/// The tags of the level's objects that scripts look for.
/// </summary>
public static class Tags
{
	/// <summary>The group holding the floor's exits (LevelTransition).</summary>
	public const string LevelTransitions = "LevelTransitions";
}
