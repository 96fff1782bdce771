using Blueprint.Factory;
using Newtonsoft.Json.Linq;

namespace Village.Alchemist
{
    [System.Serializable]
    public class OrbDefinition : BlueprintBase
    {
        public int quality;

        public float cost_multiplier;

        public string[] orbEffect;

        /// <summary>
        /// The gold an upgrade of the item with this orb costs: the cost multiplier times the
        /// item's power (at least 1).
        /// </summary>
        public int GetGoldCost(Common.Item.CraftedItemData item)
        {
            return UnityEngine.Mathf.RoundToInt(cost_multiplier * UnityEngine.Mathf.Max(1f, item.power));
        }
    }

    /// <summary>
    /// Loads the blueprints stored under the "orbs" key, deserializing each entry straight into an
    /// OrbDefinition.
    /// </summary>
    public class OrbDefinitionInfo : BlueprintLoader
    {
        override public string GetBlueprintKey()
        {
            return "orbs";
        }

        override protected BlueprintBase ParseBlueprint(JObject jsonData)
        {
            return jsonData.ToObject<OrbDefinition>();
        }
    }
}
