/*
 * Loads hero class blueprints: it gives the string-table key they are filed under and converts
 * each JSON object into a HeroClassBlueprint.
 */
#pragma warning disable 1591

using Newtonsoft.Json.Linq;
using Helpers;

namespace Common.Hero
{
    public class HeroClassProperties : Blueprint.Factory.BlueprintLoader
    {
        public override string GetBlueprintKey()
        {
            return StringTable.GetString2(14035);
        }

        protected override Blueprint.Factory.BlueprintBase ParseBlueprint(JObject json)
        {
            return json.ToObject<HeroClassBlueprint>();
        }
    }
}
