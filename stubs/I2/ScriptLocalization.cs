// Stand-in for I2 Localization's generated ScriptLocalization terms: with no I2 language source here, each term answers with its own name.
public static class ScriptLocalization
{
	public static string content_quest_path
	{
		get { return "content_quest_path"; }
	}

	public static class common
	{
		public static string default_commander
		{
			get { return "default_commander"; }
		}

		public static string townhall
		{
			get { return "townhall"; }
		}
	}
}
