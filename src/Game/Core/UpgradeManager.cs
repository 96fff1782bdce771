using Common.ObjectManager;

namespace Game.Core
{
	/// <summary>
	/// The floor's upgrades of the hero in play (a power-up's strength, resolve or valour): each
	/// level raises the hero's damage, health regeneration or maximum health by the settings' step
	/// (PlayerSettings.PowerUpStep) of what it was.
	/// </summary>
	public class UpgradeManager
	{
		private static float StepPerLevel
		{
			get { return ObjectManagerHub.Instance.Static.PlayerSettings.PowerUpStep; }
		}

		private static PlayerCombatController Player()
		{
			return ObjectManagerHub.Instance.CombatStatus.mPlayer.mObject.GetComponent<PlayerCombatController>();
		}

		public void OnDamageUpgrade(int levels)
		{
			PlayerCombatController player = Player();
			player.DamageOutMultiplier = player.DamageOutMultiplier * (1f + StepPerLevel * levels);
		}

		public void OnRegenerationUpgrade(int levels)
		{
			PlayerCombatController player = Player();
			player.HealthRegen = player.HealthRegen * (1f + StepPerLevel * levels);
		}

		public void OnMaxHealthUpgrade(int levels)
		{
			PlayerCombatController player = Player();
			player.MaxHitpoints = player.MaxHitpoints * (1f + StepPerLevel * levels);
		}
	}
}
