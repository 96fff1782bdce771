namespace Game.Core
{
	/// <summary>
	/// Keeps the hero's current mana (its charge) for the quest objectives on it.
	/// </summary>
	public class ManaQuestObjectiveController
	{
		public float CurrentMana { get; private set; }

		public void SetCurrentMana(float mana)
		{
			CurrentMana = mana;
		}
	}
}
