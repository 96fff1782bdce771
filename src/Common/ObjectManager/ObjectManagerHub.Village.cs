using Common.Banner;
using Common.GlobalModifier;
using Common.Hero;
using Village.Buildings;
using Village.Familytree;

namespace Common.ObjectManager
{
	/// <summary>
	/// The hub's village: the heroes, the buildings, the cost modifiers, the ad banners and the
	/// notification block.
	/// </summary>
	public partial class ObjectManagerHub
	{
		public HeroManager HeroManager { get; private set; }

		public BuildingManager BuildingManager { get; private set; }

		/// <summary>The global cost modifiers (building upgrade costs...).</summary>
		public GlobalModifiers Logic { get; private set; }

		public BannerManager BannerManager { get; private set; }

		public NotificationManager notificationManager { get; private set; }

		/// <summary>The player's family tree: the trait paths and their special traits.</summary>
		public FamilyTree FamilyTree { get; private set; }

		/// <summary>
		/// Creates the village's managers; they stay empty until the player's data fills them.
		/// </summary>
		void StartVillage()
		{
			HeroManager = new HeroManager();
			BuildingManager = new BuildingManager();
			Logic = new GlobalModifiers();
			BannerManager = new BannerManager();
			notificationManager = new NotificationManager();
			FamilyTree = new FamilyTree();
		}
	}
}
