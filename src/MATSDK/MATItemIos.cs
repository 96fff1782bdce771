/*
 * Form of MATItem with plain numbers instead of nullable ones: converting from a MATItem turns
 * each null number into 0 (e.g. Amount null gives 0, Amount 2.5 stays 2.5), and tags are copied as
 * they are, so a null tag stays null.
 */
using Newtonsoft.Json;
namespace MATSDK
{
	internal struct MATItemIos
	{
		public string Name;
		public double Amount;
		public int Count;
		public double Weight;
		public string Tag1;
		public string Tag2;
		public string Tag3;
		public string Tag4;
		public string Tag5;

		public MATItemIos(string name)
		{
			Name = name;
			Amount = 0;
			Count = 0;
			Weight = 0;
			Tag1 = "";
			Tag2 = "";
			Tag3 = "";
			Tag4 = "";
			Tag5 = "";
		}

		public MATItemIos(MATItem item)
		{
			Name = item.Name;
			Amount = item.Amount ?? 0;
			Count = item.Count ?? 0;
			Weight = item.Weight ?? 0;
			Tag1 = item.Tag1;
			Tag2 = item.Tag2;
			Tag3 = item.Tag3;
			Tag4 = item.Tag4;
			Tag5 = item.Tag5;
		}
	}
}
