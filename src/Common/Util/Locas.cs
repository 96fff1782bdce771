namespace Common.Util
{
	/// <summary>
	/// Localization keys of the dungeon HUD and of its debug messages.
	/// </summary>
	public static class Locas
	{
		public const string HLP = "hlp_";
		public const string COCKPIT_QUANTITY_XP_HEADER = "cockpit_quantity_xp_header";
		public const string Objective_PlayerLevel__I = "objective_player_level";
		public const string NO_LEVELEXIT_FOUND = "no_levelexit_found";
		public const string MsgDEBUG_No_Params_I = "msg_debug_no";
		public const string MsgDEBUG_MissingComponent_Params_I = "msg_debug_missing_component";
		public const string MsgDEBUG_NoGameObjTag_Params_II = "msg_debug_no_game_obj_tag";

		/// <summary>The names of components the debug messages report.</summary>
		public static class COMPONENT_KEYS
		{
			public const string COMP_GER_GAMEMANAGERBASE = "GameManagerBase";
			public const string COMP_GER_LEVELTRANSITIONS = "LevelTransitions";
		}
	}
}
