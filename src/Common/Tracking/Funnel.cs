/*
 * Two tracking enums: Funnel names stages with small integer codes, and FunnelEvent names
 * individual steps with four-digit codes grouped by thousands. Casting a member to int yields the
 * codes shown here.
 */
namespace Common.Tracking
{
	public enum Funnel
	{
		/// <summary>
		/// None is 0, the default for an unset Funnel field.
		/// </summary>
		None,
		Toy,
		Loading,
		Tutorial_Intro,
		Tutorial_Dungeon,
		First_Castle,
		First_Dungeon,
		Second_Castle,
		Second_Dungeon,
		Third_Castle,
		Dungeon_Progress_Normal,
		Dungeon_Progress_Tough,
		Player_Level_Progress,
		/// <summary>
		/// The explicit 20 restarts numbering after Player_Level_Progress (12), so 13 to 19 have no
		/// name and Elite_Crypt through Elite_Ice take 20 to 25.
		/// </summary>
		Elite_Crypt = 20,
		Elite_Vault,
		Elite_Swamp,
		Elite_Magma,
		Elite_Forest,
		Elite_Ice
	}

	/// <summary>
	/// Each thousand block starts at a multiple of 1000, and every later member in that block adds
	/// 10; for example, the 4000 block runs from hero_moved at 4000 up to book_message_close at
	/// 4100.
	/// </summary>
	public enum FunnelEvent
	{
		/// <summary>
		/// None is implicitly 0, below every numbered step.
		/// </summary>
		None,
		get_country = 1000,
		enter_toy = 1010,
		toy_login = 1020,
		get_login_methods = 1030,
		get_user_info = 1040,
		toy_login_complete = 1050,
		toy_registration_complete = 1060,
		/// <summary>
		/// A new block begins here at 2000, after toy_registration_complete ended the 1000 block at
		/// 1060.
		/// </summary>
		first_game_loading = 2000,
		static_data_download_started = 2010,
		static_data_download_complete = 2020,
		accepted_terms = 2030,
		static_data_initialization_complete = 2040,
		login_response_received = 2050,
		login_initialization_complete = 2060,
		intro_start = 3000,
		intro_completed = 3010,
		hero_cutscene_start = 3020,
		hero_cutscene_completed = 3030,
		hero_moved = 4000,
		barrels_passed = 4010,
		td_encounter_1_start = 4020,
		td_encounter_1_completed = 4030,
		dodge_roll_tutorial_completed = 4040,
		td_encounter_2_start = 4050,
		tutorial_boss_spawn = 4060,
		td_encounter_2_completed = 4070,
		book_pick_up = 4080,
		book_message_pop_up = 4090,
		book_message_close = 4100,
		loading_castle_1_started = 5000,
		loading_castle_1_completed = 5010,
		account_login_dialog_open = 5020,
		account_login_selected = 5030,
		enter_username_dialog_open = 5040,
		username_entered = 5050,
		username_confirmed = 5060,
		new_hero_dialog_opened = 5070,
		hero_recruited = 5080,
		library_tapped = 5090,
		skill_book_chosen = 5100,
		skill_unlocked = 5110,
		skill_book_closed = 5120,
		library_closed = 5130,
		hero_overview_1_tapped = 5140,
		hero_skill_tab_tapped = 5150,
		skill_equipped = 5160,
		hero_overview_1_closed = 5170,
		gate_1_tapped = 5180,
		world_map_loaded = 5190,
		first_dungeon_cutscene_completed = 5200,
		enter_dungeon_01_tapped = 5210,
		/// <summary>
		/// load_dungeon_1_completed opens 6000, while the 5000 block before it reached 5210, so the
		/// hundreds digit inside a block does not mark a new group.
		/// </summary>
		load_dungeon_1_completed = 6000,
		d1_encounter_1_started = 6010,
		skill_tutorial_started = 6020,
		skill_tutorial_completed = 6030,
		d1_encounter_1_completed = 6040,
		d1_encounter_2_started = 6050,
		d1_encounter_2_completed = 6060,
		d1_encounter_3_started = 6070,
		d1_encounter_3_completed = 6080,
		exit_dungeon_1 = 6090,
		dungeon_clear_screen_1_tapped = 6100,
		loading_castle_2_completed = 7000,
		quest_complete_1_tapped = 7010,
		new_quest_tapped = 7020,
		achievement_opened = 7030,
		achievement_claimed = 7040,
		level_up_tapped_lvl2 = 7050,
		weaponsmith_tapped = 7060,
		greatsword_tapped = 7070,
		craft_tapped = 7080,
		weaponsmith_closed = 7090,
		quest_complete_2_tapped = 7100,
		hero_overview_2_tapped = 7110,
		wepon_equip_slot_tapped = 7120,
		weapon_selected = 7130,
		equip_tapped = 7140,
		hero_overview_2_closed = 7150,
		gate_2_tapped = 7160,
		load_worldmap_completed = 7170,
		enter_dungeon_02_tapped = 7180,
		load_dungeon_2_completed = 8000,
		d2_encounter_1_started = 8010,
		d2_encounter_1_completed = 8020,
		d2_encounter_2_started = 8030,
		d2_encounter_2_completed = 8040,
		d2_encounter_3_started = 8050,
		d2_encounter_3_completed = 8060,
		d2_encounter_4_started = 8070,
		d2_encounter_4_completed = 8080,
		exit_dungeon_2 = 8090,
		dungeon_clear_screen_2_tapped = 8100,
		/// <summary>
		/// Last block: it runs from 9000 to world_map_tapped at 9050, the highest FunnelEvent
		/// value.
		/// </summary>
		tree_tapped = 9000,
		strength_tab_tapped = 9010,
		souls_spent = 9020,
		tree_exited = 9030,
		castle_tutorial_ended = 9040,
		world_map_tapped = 9050
	}
}
