using UnityEngine;

namespace Common.Dungeon
{
	/// <summary>
	/// A chest standing on a dungeon floor, the one the hero's open-chest action
	/// (Game.Skill.OpenChestSkill) is for.
	/// </summary>
	public class DungeonChest : MonoBehaviour
	{
	}
}
