/*
 * Loads chest blueprints stored under the key "Chest" by deserializing each JSON object into a
 * ChestBlueprint with Newtonsoft.
 */
using Blueprint.Factory;

using Newtonsoft.Json.Linq;
namespace Common.Item
{
    public class ChestInfo : BlueprintLoader
    {
        protected override BlueprintBase ParseBlueprint(JObject data)
        {
            return data.ToObject<ChestBlueprint>();
        }

        public override string GetBlueprintKey()
        {
            return "Chest";
        }
    }
}
