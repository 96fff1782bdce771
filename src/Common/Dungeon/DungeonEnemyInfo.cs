/*
 * Loader for the dungeon enemy table: reads the "Blueprints/DungeonEnemies" key and deserializes
 * each JSON object as a plain BlueprintBase, with no subclass.
 */
using Blueprint.Factory;
using Newtonsoft.Json.Linq;

namespace Common.Dungeon
{
	/// <summary>
	/// The dungeons' enemy table (Static.DungeonEnemyInfo).
	/// </summary>
	public class DungeonEnemyInfo : BlueprintLoader
	{
		public override string GetBlueprintKey()
		{
			return "Blueprints/DungeonEnemies";
		}

		protected override BlueprintBase ParseBlueprint(JObject json)
		{
			return json.ToObject<BlueprintBase>();
		}
	}
}
