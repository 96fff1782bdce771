/*
 * Factory for costumes: the "Data/Items/costumes" entries are deserialized as CostumeBlueprint,
 * and CreateItem wraps one in a new Costume, throwing InvalidCastException for any other blueprint
 * type.
 */
using Blueprint.Factory;
using Newtonsoft.Json.Linq;

namespace Common.Item
{
	public class CostumeFactory : BlueprintFactory
	{
		public override string GetBlueprintKey()
		{
			return "Data/Items/costumes";
		}

		protected override BlueprintBase ParseBlueprint(JObject json)
		{
			return json.ToObject<CostumeBlueprint>();
		}

		protected override object CreateItem(IBlueprint blueprint)
		{
			return new Costume((CostumeBlueprint)blueprint);
		}
	}
}
