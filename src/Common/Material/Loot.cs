namespace Common.Material
{
	/// <summary>
	/// Loot handed to the player outside a dungeon (a message's attachments, a bundle): the
	/// same container as the dungeon's loot.
	/// </summary>
	public class Loot : Game.Loot.Base
	{
	}
}
