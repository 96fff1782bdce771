/*
 * Registers loot blueprints under "Loot", parses each into a LootBlueprint and wraps it in a
 * LootInstance. GetInstance falls back to id 0 for an unknown id, so asking for 7 with no
 * blueprint 7 returns instance 0.
 */
using Blueprint.Factory;
using Common.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Server.DServer
{
    public class LootFactory : BlueprintFactory
    {
        public override string GetBlueprintKey()
        {
            return "Loot";
        }

        protected override object CreateItem(IBlueprint blueprint)
        {
            return new LootInstance((LootBlueprint)blueprint);
        }

        protected override BlueprintBase ParseBlueprint(JObject jBlueprint)
        {
            return jBlueprint.ToObject<LootBlueprint>();
        }

        public override object GetInstance(int index = 0)
        {
            int indexToUse = ContainsId(index) ? index : 0;
            return base.GetInstance(indexToUse);
        }
    }
}
