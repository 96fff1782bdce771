namespace Common.Material
{
	/// <summary>
	/// A reward that is no item, currency or cubelet (dungeon keys...): its name key, its icon
	/// and its amount.
	/// </summary>
	public class CustomLoot
	{
		public string id_string;

		public string icon;

		public int amount;

		public CustomLoot(string idString, string icon, int amount)
		{
			id_string = idString;
			this.icon = icon;
			this.amount = amount;
		}
	}
}
