/// <summary>
/// What the skip-floor functions reach in the tutorial dungeon: its control and its cleanup,
/// set by each when its scene starts.
/// </summary>
public static class SkipFloorFunctions
{
	public static Tutorial.TutorialDungeonControl curTutControl;
	public static Tutorial.TutorialDungeonCleanup curTutCleanup;
}
