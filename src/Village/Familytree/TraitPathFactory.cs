/*
 * Blueprint factory for paths. It reads the "FamilyTree" section into TraitPathBlueprint entries
 * and wraps a blueprint in a new TraitPath, whose constructor casts it back.
 */
using Blueprint.Factory;
using Newtonsoft.Json.Linq;

namespace Village.Familytree
{
	//Familytree factory
	public class TraitPathFactory : BlueprintFactory
	{
		public TraitPathFactory()
		{
			
		}
		
		#region implemented abstract members of BlueprintFactory
		public override string GetBlueprintKey()
		{
			return "FamilyTree";
		}
		protected override BlueprintBase ParseBlueprint (JObject parameters)
		{
			return parameters.ToObject<TraitPathBlueprint>();
		}
		protected override object CreateItem (IBlueprint res)
		{
			return new TraitPath(res);
		}
		#endregion

	}
}
