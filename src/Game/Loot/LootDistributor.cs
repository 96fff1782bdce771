namespace Game.Loot
{
	/// <summary>
	/// Hands the loot of the activity's loot manager out to receivers, one piece per call, for as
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

		/// <summary>Returns false when nothing of this kind is left.</summary>
		public bool Distribute(LootReceiver receiver)
		{
			if (!CanDistribute())
			{
				return false;
			}
			DistributeCostume(receiver);
			return true;
		}

		protected abstract bool CanDistribute();

		protected abstract void DistributeCostume(LootReceiver receiver);
	}
}
