/*
 * Lists NPC groups with implicit values, from ORC at 0 to BAT at 15.
 */
namespace Game.NPC
{
public enum NPCGroup
{
	ORC,
	GOBLIN,
	SKELETON,
	ZOMBIE,
	SPIDER,
	SCORPION,
	GOLEM,
	GHOST,
	BEAR,
	LIZARD,
	DWARF,
	BOSS,
	MINIBOSS,
	WITCH,
	MOTH,
	BAT
}
}
