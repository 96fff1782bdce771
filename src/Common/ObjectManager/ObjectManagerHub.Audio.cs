using Game.Audio;

namespace Common.ObjectManager
{
	/// <summary>
	/// The hub's sound manager.
	/// </summary>
	public partial class ObjectManagerHub
	{
		public SfxManager SFXM { get; private set; }

		public MapManager mapManager { get; private set; }

		/// <summary>
		/// Creates the map data (the sound manager's Awake asks for it), then the sound manager from
		/// its prefab; it survives scene loads.
		/// </summary>
		void StartAudio()
		{
			mapManager = new MapManager();
			SFXM = SfxManager.CreateSfxManager();
		}
	}
}
