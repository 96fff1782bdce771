using Tutorial;

namespace Common.ObjectManager
{
	/// <summary>
	/// The hub's tutorial: its manager, with the tutorial values and flags.
	/// </summary>
	public partial class ObjectManagerHub
	{
		public TutorialManager TutorialManager { get; private set; }

		/// <summary>The saved mark that the tutorial dungeon is still to be played.</summary>
		public TutorialDungeonFlag pContent { get; private set; }

		/// <summary>
		/// Creates the tutorial manager and loads its values (from PlayerPrefs, kept per player once
		/// a player is set). The tutorial stays inactive until a scene's tutorial control turns it on.
		/// </summary>
		void StartTutorial()
		{
			pContent = new TutorialDungeonFlag();
			TutorialManager = new TutorialManager();
			TutorialManager.LoadFromJson(null);
		}
	}
}
