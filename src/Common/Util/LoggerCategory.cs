namespace Common.Util
{
/// <summary>
/// Values are implicit, so NO_CATEGORY is 0 and inserting a member renumbers every later category.
/// </summary>
public enum LoggerCategory
{
	NO_CATEGORY,
	INFO,
	INGAME,
	TUTORIAL,
	UI,
	AMBIENT_SOUNDS,
	TOY,
	LOGIN,
	BANNER,
	TRACKING, //braucht man für die Speicherung/Versand der Messages
	AI,
	LOOT,
	CHAT,
	STORE,
	OM,
	INIT,
	COMMUNICATION, //Every session between client and server
	ADDITIONAL_ENEMIES, //Reaper and Golems
	LOADING, // load of all AssetBundles
	REQUEST_PERSISTENCE,
	ARENA,
    DEBUG_PHILIPP,
    DEBUG_KAISER,
    DEBUG_ERIK,
    DEBUG_GERNOT,
    DEBUG_SELBEDOR,
    DEBUG_VELRABEX
}
}
