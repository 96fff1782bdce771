/*
 * Factory for dungeons: reads "Data/Dungeons/dungeons", turns each JSON object into a
 * DungeonBlueprint, and builds a DungeonInstance from a blueprint; any other blueprint type fails
 * the cast in CreateItem.
 */
using Blueprint.Factory;
using Newtonsoft.Json.Linq;

namespace Common.Dungeon
{
	public class DungeonFactory : BlueprintFactory
	{
		public override string GetBlueprintKey()
		{
			return "Data/Dungeons/dungeons";
		}

		protected override BlueprintBase ParseBlueprint(JObject json)
		{
			return json.ToObject<DungeonBlueprint>();
		}

		protected override object CreateItem(IBlueprint blueprint)
		{
			return new DungeonInstance((DungeonBlueprint)blueprint);
		}
	}
}
