using Common.Achievements;
using Common.Util;
using Game.Core;
using GameDataEditor;
using UIManagement;

namespace Common.ObjectManager
{
	public partial class ObjectManagerHub
	{
		/// <summary>The game data editor's rows (the shop badges' icons).</summary>
		public GDEDataManager GDEDataManager { get; private set; }

		public DecorationUtil decorationUtil { get; private set; }

		/// <summary>The player's HUD layout choices (the joystick's hand and mode).</summary>
		public HudSettings HudSettings { get; private set; }

		private PlayerProgression playerProgression;

		/// <summary>The player's level and experience, read from the wallet (made on first use).</summary>
		public PlayerProgression PlayerProgression
		{
			get
			{
				if (playerProgression == null && InventoryManager != null)
				{
					playerProgression = new PlayerProgression(InventoryManager.GetCurrencies());
				}
				return playerProgression;
			}
		}

		/// <summary>The dungeon floor being played (the HUD reads its rules).</summary>
		public FloorManager FloorManager { get; private set; }

		/// <summary>The achievements' events.</summary>
		public AchievementManager AchievementManager { get; private set; }

		void StartUI()
		{
			GDEDataManager = new GDEDataManager();
			decorationUtil = new DecorationUtil();
			HudSettings = new HudSettings();
			AchievementManager = new AchievementManager();
			FloorManager = new FloorManager();
		}
	}
}
