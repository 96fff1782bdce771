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
