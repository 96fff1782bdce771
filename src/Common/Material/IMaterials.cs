/*
 * Contract for a source that hands out its equipable items, currencies and cubelets as separate
 * lists.
 */
using System.Collections.Generic;
using Common.Item;

namespace Common.Material
{
	public interface IMaterials
	{
		List<Item> GetEquipables();

		List<Currency> GetCurrencies();

		List<Cubelet> GetCubelets();
	}
}
