namespace Game.Loot
{
	/// <summary>
	/// Hands the loot of the activity's loot manager out to receivers, one piece at a time, for as
	/// long as there is something of its kind left.
	/// </summary>
	public abstract class LootDistributor
	{
		/// <summary>The loot still to hand out.</summary>
		protected Base _materialsManager;

		protected LootDistributor(LootManager lootMan)
		{
			_materialsManager = lootMan.GetPendingLoot();
		}

		protected abstract bool CanDistribute();

		protected abstract void DistributeCostume(LootReceiver receiver);
	}
}
