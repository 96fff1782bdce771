using Game.Core;

namespace Common.ObjectManager
{
	/// <summary>
	/// The hub's combat: the dungeon camera and the characters in play (the hero in slot 0).
	/// </summary>
	public partial class ObjectManagerHub
	{
		/// <summary>The camera of the scene in play; its game manager sets it when it wakes.</summary>
		public CameraControl CameraControl { get; set; }

		/// <summary>The characters in play, the hero under CharacterManager.IDs.PLAYER.</summary>
		public CharacterManager CombatStatus { get; private set; }

		/// <summary>The quest objectives that follow the hero in play.</summary>
		public Common.Quest.QuestController QuestController { get; private set; }

		void StartCombat()
		{
			CombatStatus = new CharacterManager();
			QuestController = new Common.Quest.QuestController();
		}
	}
}
