namespace Game.NPC
{
/// <summary>
/// Ranged is 0 and is therefore the default; the trailing comma after the last member is legal.
/// </summary>
public enum Role
{
	Ranged, //goblins...
	Tank, //orcs, zombies, skeletons, spider
	Special, //golem, bosses, ghost, scorpion
	Mini,
	Normal,
}
}
