using ClientData;
using Common.Item;
using Common.Messaging;
using Common.Social;

namespace Common.ObjectManager
{
	/// <summary>
	/// The hub's economy: what the player holds (backpack, equipment, wallet), the mailbox, the
	/// client variables and the logged-in player.
	/// </summary>
	public partial class ObjectManagerHub
	{
		public InventoryManager InventoryManager { get; private set; }

		public MessageManager MessageManager { get; private set; }

		public ClientVariables ClientVariables { get; private set; }

		/// <summary>The logged-in player; null until a login names one (SetPlayer).</summary>
		public PlayerInfo Player { get; private set; }

		/// <summary>The objects the screens made for themselves (silent hero clones).</summary>
		public CacheManager CacheManager { get; private set; }

		/// <summary>The player's friends (friend requests answered from the mailbox).</summary>
		public FriendManager FriendManager { get; private set; }

		void StartEconomy()
		{
			InventoryManager = new InventoryManager();
			MessageManager = new MessageManager();
			ClientVariables = new ClientVariables();
			CacheManager = new CacheManager();
			FriendManager = new FriendManager();
		}

		/// <summary>
		/// The login named the player: from now on the player's values are kept under its id.
		/// </summary>
		public void SetPlayer(string userId)
		{
			Player = new PlayerInfo(userId);
		}
	}
}
