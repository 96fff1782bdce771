/*
 * Extends IMaterials with a list of loot names and a list of integer loot ids.
 */
using System.Collections.Generic;

namespace Common.Material
{
	public interface ILoot : IMaterials
	{
		List<string> GetLootNames();

		List<int> GetLootIds();
	}
}
