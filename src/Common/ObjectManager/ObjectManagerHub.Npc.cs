using Common.Dungeon;

namespace Common.ObjectManager
{
	/// <summary>
	/// The hub's play side: the current activity (a dungeon run or an arena), the dungeon list and
	/// the run's transient settings. The sound manager is in ObjectManagerHub.Audio.cs.
	/// </summary>
	public partial class ObjectManagerHub
	{
		public CurrentActivity currentActivity { get; private set; }

		public DungeonManager DungeonManager { get; private set; }

		public TransientInfo TransientInfo { get; private set; }

		/// <summary>
		/// Creates the idle activity holder, the dungeon list and the transient settings.
		/// </summary>
		void StartNpc()
		{
			currentActivity = new CurrentActivity();
			DungeonManager = new DungeonManager();
			TransientInfo = new TransientInfo();
		}
	}
}
