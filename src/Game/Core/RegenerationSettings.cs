using CodeStage.AntiCheat.ObscuredTypes;

namespace Game.Core
{

	/// <summary>
	/// Serializable, so Unity saves these values with the owning object.
	/// </summary>
	[System.Serializable]
	public class RegenerationSettings
	{
		// Better withstand speed hacks
		public ObscuredFloat healthRegeneration;
		public ObscuredFloat manaRegeneration;
		public ObscuredFloat outOfCombatFactor;	// Multiply against health/mana regeneration 
	}
}
