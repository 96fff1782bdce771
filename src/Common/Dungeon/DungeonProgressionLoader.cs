/*
 * Loads dungeon progression blueprints under its own type name, parsing each as a
 * DungeonProgressionPerDifficulty whose id is a map (difficulty) id and which holds that map's
 * ordered dungeons. Lookups fetch a blueprint by map id, cast it back, and search or index its
 * dungeons array.
 */
using UnityEngine;
using System.Collections.Generic;
using Blueprint.Factory;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common.Util;

namespace Common.Dungeon {
	public class DungeonProgressionLoader : BlueprintLoader {

		#region implemented abstract members of BlueprintLoader

		public override string GetBlueprintKey()
		{
			return GetType().ToString();
		}

		protected override BlueprintBase ParseBlueprint(JObject item)
		{
			return item.ToObject<DungeonProgressionPerDifficulty>();
		}

		#endregion

		public DungeonProgression FindDungeonProgression(int dungeonId, int mapId)
		{
			// The map id is the blueprint id; the cast holds because ParseBlueprint builds only
			// this type.
			var difficulty = (DungeonProgressionPerDifficulty)GetBlueprint(mapId);
			return GetDungeon(difficulty.dungeons, dungeonId);
		}

		private DungeonProgression GetDungeon(DungeonProgression[] dungeons, int dungeonId)
		{
			// Linear search returning the first match; null when the map has no such dungeon,
			// which TryEnterDungeon checks before entering.
			foreach (var dungeon in dungeons) {
				if (dungeon.dungeon_id == dungeonId) {
					return dungeon;
				}
			}

			return null;
		}

		public DungeonProgression GetFirstDungeonForDifficulty(DungeonDifficulty difficulty)
		{
			var dungeondatas = (DungeonProgressionPerDifficulty)GetBlueprint((int)difficulty);

			// Assumes the map has at least one dungeon; an empty array throws here.
			return dungeondatas.dungeons[0];
		}

		public List<DungeonProgression> GetAllDungeonProgressions() {
			var array = GetBlueprints();
			var list = new List<DungeonProgression>();

			foreach (var item in array) {
				var dungeons = ((DungeonProgressionPerDifficulty)item);

				// Maps with no dungeons are logged and skipped, so the list can be shorter than
				// the blueprint count.
				if (dungeons.dungeons.Length > 0) {
					list.Add(dungeons.dungeons[0]);
				} else {
					var logMessage = "No dungeon exist for one of the worldmap.";
					Common.Util.Logger.LogWarning(logMessage, LoggerCategory.NO_CATEGORY);
				}
			}

			return list;
		}

		private static int SortByDifficulty(DungeonProgressionPerDifficulty a, DungeonProgressionPerDifficulty b)
		{
			// Orders ascending by id through subtraction.
			return a.id - b.id;
		}
	}
}
