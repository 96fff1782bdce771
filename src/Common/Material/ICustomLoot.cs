/*
 * Lists custom loots and adds one; the float parameter defaults to 1.
 */
using System.Collections.Generic;

namespace Common.Material
{
	public interface ICustomLoot
	{
		List<CustomLoot> GetCustomLoots();

		void AddLoot(string p0, string p1, int p2, float p3 = 1f);
	}
}
