/*
 * Item record whose constructor sets only the name, leaving the nullable numbers null (not given)
 * and the five tags empty.
 */
namespace MATSDK
{
	public struct MATItem
	{
		public string Name;
		public double? Amount;
		public int? Count;
		public double? Weight;
		public string Tag1;
		public string Tag2;
		public string Tag3;
		public string Tag4;
		public string Tag5;

		public MATItem(string name)
		{
			Name = name;
			Amount = null;
			Count = null;
			Weight = null;
			Tag1 = "";
			Tag2 = "";
			Tag3 = "";
			Tag4 = "";
			Tag5 = "";
		}
	}
}
