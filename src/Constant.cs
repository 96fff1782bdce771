/// <summary>
/// Fixed texts: the game server's messages (CurrentRequest), loca keys of its popups.
/// </summary>
public static class Constant
{
	public const string REQUEST = "Request timed out: ";
	/// <summary>
	/// Takes three arguments in order: the message, then the url and the parameters, each on its
	/// own line after its label.
	/// </summary>
	public const string CONNECTION_ERROR_FORMAT = "{0}\nurl: {1}\nparameters: {2}";
	public const string UPDATE_VERSION_TITLE = "update_version_title";
	public const string UPDATE_VERSION_MESSAGE = "update_version_text";
	public const string UPDATE_TITLE_ID = "update_client_title";
	public const string UPDATE_CLIENT = "update_client_text";
	/// <summary>
	/// Needs six arguments: {0} and {1} name the request, {2} follows the colon, and {3} to {5}
	/// each start a new line; string.Format with fewer than six throws a FormatException.
	/// </summary>
	public const string RESULT_ERROR = "Handling the answer to {0} ({1}) failed: {2}\n{3}\n{4}\n{5}";
	public const string RESULT_ERROR_EMPTY = "Empty answer to ";
	public const string TRUNCATED_SUFFIX = "...";
	public const string MASKED_VALUE = "***";
	/// <summary>
	/// Ends in a space so that a status appended directly reads, for example, "Request failed with
	/// status 500".
	/// </summary>
	public const string PROCESS_RESULT_NG = "Request failed with status ";
	public const string SEPARATOR = ": ";
	public const string REQUEST_PARAMS = "\nparameters: ";

	/// <summary>
	/// The parts item icon paths and item type keys are built from (ItemUtil).
	/// </summary>
	public static class CString
	{
		/// <summary>
		/// ITEM, ARMOR and WEAPON end in an underscore so the part appended after them joins
		/// directly, for example "weapon_" + "sword" gives "weapon_sword".
		/// </summary>
		public const string ITEM = "item_";
		public const string UNDEFINED = "";
		public const string ARMOR = "armor_";
		public const string WEAPON = "weapon_";
		public const string OFFHAND = "offhand";
		public const string LIGHT = "light";
		public const string MEDIUM = "medium";
		public const string HEAVY = "heavy";
		public const string BELT = "belt";
		public const string RING = "ring";
		public const string AXE = "axe";
		public const string BOW = "bow";
		public const string CROSSBOW = "crossbow";
		public const string DAGGER = "dagger";
		public const string GREATAXE = "greataxe";
		public const string GREATMACE = "greatmace";
		public const string MACE = "mace";
		public const string STAFF = "staff";
		public const string SWORD = "sword";
		public const string GREATSWORD = "greatsword";
		public const string WAND = "wand";
		public const string CUBELET = "cubelet";
		/// <summary>
		/// Ends in a slash, and the default path is this same folder plus "default", so a name
		/// appended here lands beside the fallback icon.
		/// </summary>
		public const string WEAPON_ICON = "UI/Items/";
		public const string WEAPON_ICON_DEFAULT = "UI/Items/default";
	}

	/// <summary>
	/// Keys of the game server's JSON.
	/// </summary>
	public static class JsonKey
	{
		/// <summary>
		/// JObject lookups by these keys are case-sensitive, so they must match the server's
		/// spelling exactly.
		/// </summary>
		public const string ID = "id";
		public const string AMOUNT = "amount";
	}

	/// <summary>
	/// Loca keys of the item popups.
	/// </summary>
	public static class Localization
	{
		public const string UNABLE_TO_EQUIP_THIS_ITEM = "unable_to_equip_this_item";
		public const string EQUIP_MIXING_DESCRIPTION = "equip_mixing_description";
	}
}
