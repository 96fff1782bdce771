namespace Game.UI
{
	using Common.Dungeon;
	using Server;
	using UnityEngine;

	/// <summary>
	/// The dungeon vendor's dialog (DUNGEON_VENDOR_DIALOG): each time it opens, the vendor's stock
	/// comes from the game server into its slots, one entry a slot; a slot's button buys its item.
	/// </summary>
	public class DungeonVendorViewModel : MonoBehaviour
	{
		public const string Command = "dungeon/vendor";

		public VendorSlotRef[] slots;

		void OnEnable()
		{
			Load(SetStock);
		}

		/// <summary>Asks the game server for the vendor's stock.</summary>
		void Load(LoadFinishedCallback onLoaded)
		{
			GameServer.Send(Command, null, answer => onLoaded(answer["slots"].ToObject<DungeonVendorSlot[]>()));
		}

		void SetStock(DungeonVendorSlot[] stock)
		{
			for (int i = 0; i < slots.Length && i < stock.Length; i++)
			{
				slots[i].SetData(stock[i]);
			}
		}
	}
}
