/// <summary>
/// Lists HUD layers: a default one plus dungeon, village and info layers.
/// </summary>
public enum HUD_LAYERS
{
	DEFAULT,
	DUNGEON,
	VILLAGE,
	INFO
}
