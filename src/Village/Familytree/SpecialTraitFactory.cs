/*
 * Blueprint factory for special traits. It reads the "SpecialTraits" section, deserializes each
 * entry into a SpecialTraitBlueprint, and wraps a blueprint in a new SpecialTrait.
 */
using Blueprint.Factory;
using Newtonsoft.Json.Linq;

namespace Village.Familytree
{
	public class SpecialTraitFactory : BlueprintFactory
	{
		
		public SpecialTraitFactory()
		{
		}
		
		#region implemented abstract members of BlueprintFactory
		public override string GetBlueprintKey()
		{
			return "SpecialTraits";
		}
		protected override object CreateItem (IBlueprint res)
		{
			return new SpecialTrait((SpecialTraitBlueprint) res);
		}
		protected override BlueprintBase ParseBlueprint (JObject parameters)
		{
			return parameters.ToObject<SpecialTraitBlueprint>();
		}
		#endregion
		
	}
}
