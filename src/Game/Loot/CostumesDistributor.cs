/*
 * Distributes costumes only: it can run while the materials manager still has costumes, giving
 * each receiver the one popped from the front.
 */
using UnityEngine;

namespace Game.Loot {
    public class CostumesDistributor : LootDistributor
    {
        public CostumesDistributor(LootManager lootMan) : base(lootMan) { }

        protected override void DistributeCostume(LootReceiver receiver)
        {
            receiver.AddCostume(_materialsManager.PopCostume());
        }

        protected override bool CanDistribute()
        {
            return _materialsManager.HasCostumes();
        }
    }
}
