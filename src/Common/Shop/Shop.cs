using System.Collections.Generic;

namespace Common.Shop
{
	/// <summary>
	/// A shop of the game, as the game server lists it: its offers (slots).
	/// </summary>
	public class Shop
	{
		public int id;

		public List<SlotData> slots = new List<SlotData>();

		private List<Slot> built;

		public int GetID()
		{
			return id;
		}

		public List<Slot> GetSlots()
		{
			if (built == null)
			{
				built = slots.ConvertAll(data => new Slot(this, data));
			}
			return built;
		}
	}
}
