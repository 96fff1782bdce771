/*
 * Monster sound groups take implicit values, from None at 0 (the default) up to MushroomGolem at
 * 21.
 */
namespace Game.Audio
{
public enum MonsterSoundGroup
{
	None,
	Goblin,
	Orc,
	Reaper,
	Skeleton,
	Spider,
	VikingDwarf,
	Wraith,
	Zombie,
	Golem,
	Lizard,
	Blacksmith,
	SwampBoss,
	Bear,
	FrostQueen,
	ScorpionKing,
	DungeonVendor,
	Witch,
	Werewolf,
	Bat,
	Moth,
	MushroomGolem
}
}
