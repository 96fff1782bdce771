using Blueprint.Factory;

using Newtonsoft.Json.Linq;
namespace Common.Item
{
    public class ChestInfo : BlueprintLoader
    {
        protected override BlueprintBase CreateBlueprint(JObject data)
        {
            // JSON property names map directly onto the ChestBlueprint fields.
            return data.ToObject<ChestBlueprint>();
        }

        public override string GetLoaderKey()
        {
            // Registry key for chest blueprints.
            return "Chest";
        }
    }
}
