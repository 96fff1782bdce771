/*
 * Server state of one path, deserialized from family and upgrade answers.
 */
using Common.Material;
using Common.Type;

namespace Village.Familytree
{
	[System.Serializable]
	public class TraitPathData
	{
		public int path_id;
		public int upgrades_spent;
		public int price_of_next_upgrade;
	
	}
}
