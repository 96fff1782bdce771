/*
 * Keeps shared localization keys as string constants, grouped by use: popup titles, popup buttons,
 * single texts, formats and the nested ui class. Each value is its member's name in lower snake
 * case, so a key met in the localization data leads back to its constant.
 */
namespace Common.Util
{
	/// <summary>
	/// Localization keys the code shares: the popup titles and the captions of the popup buttons.
	/// </summary>
	public static class LocaKeys
	{
		public const string MessageTitle = "message_title";
		public const string NoticeTitle = "notice_title";

		public const string ButtonOk = "button_ok";
		public const string ButtonCancel = "button_cancel";
		public const string ButtonDetails = "button_details";
		public const string ButtonRetry = "button_retry";
		public const string ButtonOver20 = "button_over20";
		public const string ButtonUnder20 = "button_under20";
		public const string ButtonYes = "button_yes";
		public const string ButtonNo = "button_no";
		public const string ButtonConfirm = "button_confirm";
		public const string ButtonPurchase = "button_purchase";

		public const string UNKNOWN = "unknown";
		public const string INVENTORY = "inventory";
		public const string NOTICE_INVENTORY_MAX = "notice_inventory_max";
		public const string INFO_NOTAVAILABLE_INCOMBAT = "info_notavailable_incombat";
		/// <summary>
		/// Holds no placeholder, unlike UI_DG_NOITEMS below, whose {0} makes one key per filter
		/// mode: string.Format with a mode named weapon gives "ui_dg_noitems_weapon".
		/// </summary>
		public const string UI_DG_ALLITEMS = "ui_dg_allitems";
		/// <summary>Formatted with the filter mode's name.</summary>
		public const string UI_DG_NOITEMS = "ui_dg_noitems_{0}";
		public const string CAN_CRAFT_UP_TO_LEVEL = "can_craft_up_to_level";
		public const string KEEP_LEVEL = "keep_level";
		public const string TRAINING_TRAIN = "training_train";
		public const string INFO_DUNGEON_CUBELET = "info_dungeon_cubelet";
		public const string CubeletTierInfo = "cubelet_tier_info";
		/// <summary>
		/// Despite the Format in their names, these keys hold no placeholder of their own.
		/// </summary>
		public const string LevelLabelFormat = "level_label_format";
		public const string TraitLabelFormat = "trait_label_format";
		public const string KeyLabelFull = "key_label_full";
		public const string EffectModifier = "effect_modifier";
		public const string PercentAttribute = "percent_attribute";
		public const string ValueAttribute = "value_attribute";

		// TextUtil's time, pair, percent and count formats.
		public const string TimeDaysHours = "time_days_hours";
		public const string TimeHoursMinutes = "time_hours_minutes";
		public const string TimeMinutes = "time_minutes";
		public const string TimeLabelFormat = "time_label_format";
		public const string PairFormat = "pair_format";
		public const string PairWithKeyFormat = "pair_with_key_format";
		public const string PercentFormat = "percent_format";
		public const string CountFormat = "count_format";
		public const string PercentCountFormat = "percent_count_format";
		public const string AmountFormat = "amount_format";

		/// <summary>The texts of the dungeon's start room.</summary>
		public static class ui
		{
			/// <summary>
			/// Reached as LocaKeys.ui.START_ROOM_EXIT and so on; these values follow the same lower
			/// snake case rule.
			/// </summary>
			public const string START_ROOM_NP = "start_room_np";
			public const string START_ROOM_WING_NAME = "start_room_wing_name";
			public const string START_ROOM_EXIT = "start_room_exit";
			public const string START_ROOM_VENDOR = "start_room_vendor";
		}
	}
}
