namespace Game.Core
{
	/// <summary>
	/// Keeps the hero's mana together with its power (the charge) for the quest objectives on
	/// both.
	/// </summary>
	public class ManaWithPowerQuestObjectiveController
	{
		public float CurrentMana { get; private set; }

		public float CurrentPower { get; private set; }

		public void SetCurrentMana(PlayerCombatController controller)
		{
			CurrentMana = controller.Mana;
			CurrentPower = controller.Charge;
		}
	}
}
