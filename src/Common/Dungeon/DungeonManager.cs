using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Common.ObjectManager;
using Common.Util;

namespace Common.Dungeon {
	[System.Serializable]
	public class DungeonInfo : Common.Type.TypeBase {
		public bool unlocked;
		public bool reward_given;
		public int highscore = 0;
		public long cooldown = 0;
		public long remaining_cooldown = 0;
		public int star_rating;
		public int[] next_dungeons;

		public override string ToString()
		{
			return JsonConvert.SerializeObject(this);
		}
	}

	public partial class DungeonManager {
		public const string DungeonsKey = "dungeons";
		public const string EnterCommand = "dungeon/enter";
		public const string HighscoreCommand = "dungeon/highscore";
		public const string MapIdKey = "map_id";
		public const string DungeonIdKey = "dungeon_id";

		/// <summary>
		/// Map id to dungeon id to info.
		/// </summary>
		Dictionary<int, Dictionary<int, DungeonInfo>> dungeonInfo = new Dictionary<int, Dictionary<int, DungeonInfo>>();

		/// <summary>
		/// Per map, dungeons that went from locked to unlocked since the last TakePendingUnlocks.
		/// </summary>
		Dictionary<int, List<int>> unlockedDungeons = new Dictionary<int, List<int>>();

		/// <summary>Set when the hero fell in the arena run.</summary>
		public bool arenaHeroDied;

		int lastPosition = -1;
		long _lastRetryTimeStamp = -1;

		public void RequestDungeonList()
		{
			Server.GameServer.Send(Server.Request.DUNGEON_INFO,
			                null,
			                OnRequestDungeonInfoServerReply,
			                Server.RequestType.Normal);
		}

		public void ApplyDungeonList(JObject reply)
		{
			OnRequestDungeonInfoServerReply(reply);
		}

		/// <summary>
		/// Takes the server's dungeon list, per map: {"dungeons": {"mapId": [info, ...]}}. A reply
		/// without it changes nothing.
		/// </summary>
		private void OnRequestDungeonInfoServerReply(JObject reply)
		{
			JObject maps = reply.Value<JObject>(DungeonsKey);
			if (maps == null) {
				return;
			}
			foreach (JProperty map in maps.Properties()) {
				int mapId = int.Parse(map.Name);
				if (!dungeonInfo.ContainsKey(mapId)) {
					dungeonInfo[mapId] = new Dictionary<int, DungeonInfo>();
					unlockedDungeons[mapId] = new List<int>();
				}
				foreach (JToken entry in (JArray)map.Value) {
					SetInfo(mapId, entry.ToObject<DungeonInfo>());
				}
			}
			ObjectManagerHub.Instance.StarRatings.AddData(reply);
		}

		public long GetTimeSinceUpdate() {
			return  DateTime.Now.ToUnixTimestamp() - _lastRetryTimeStamp;
		}

		public void TryEnterDungeon(int mapId, int dungeonId) {
			var dungeon = ObjectManagerHub.Instance.Static.DungeonProgressionLoader.FindDungeonProgression(dungeonId, mapId);

			if (dungeon != null) {
				var dungeonInfoEntry = GetOrCreateInfo(mapId, dungeonId);

				// Too few keys shows the lack-of-keys popup. The lock and march checks below only
				// log.
				if (dungeon.torches_needed <= ObjectManagerHub.Instance.InventoryManager.GetDungeonKeys().GetKeyCount()) {
					if (dungeonInfoEntry.unlocked && dungeon.IsUnlocked() && ObjectManagerHub.Instance.HeroManager.GetActiveHero() != null) {
						EnterDungeon(mapId, dungeonId);
					}
					else {
						Common.Util.Logger.LogError(string.Format("Did not send request on entering dungeon map id: {0}, dungeonID: {1} cannot enter", mapId, dungeonId), LoggerCategory.NO_CATEGORY);
					}


				} else {
					DungeonKeysUtil.ShowLackOfKeysPopup(null);
				}
			}
			else {
				Common.Util.Logger.LogError(string.Format("Did not send request on entering dungeon map id: {0}, dungeonID: {1} null", mapId, dungeonId), LoggerCategory.NO_CATEGORY);
			}
		}

		public void EnterDungeonWithData(int dungeonMapId, int dungeonId, JObject reply)
		{
			EnterDungeon(dungeonMapId, dungeonId, reply);
		}

		private void EnterDungeon(int dungeonMapId, int dungeonId, JObject reply = null)
		{
			var instance = DungeonInstance.Create(dungeonId, dungeonMapId);
			ObjectManagerHub.Instance.currentActivity.SetActivity(instance);
			lastPosition = dungeonId;

			// Without a reply a new attempt is counted: its keys are spent, here and on the
			// server, and it starts at the map's difficulty. With one, the instance is built from
			// the server data.
			if (reply == null) {
				instance.IncreaseAttemptCounter();
				int keys = ObjectManagerHub.Instance.Static.DungeonProgressionLoader.FindDungeonProgression(dungeonId, dungeonMapId).torches_needed;
				ObjectManagerHub.Instance.InventoryManager.GetDungeonKeys().ConsumeKeys(keys);
				Server.GameServer.Send(EnterCommand, new JObject { { MapIdKey, dungeonMapId }, { DungeonIdKey, dungeonId } });
				instance.SetDifficulty(dungeonMapId);
				instance.StartDungeon();
			} else {
				instance.CreateDungeonFromReply(reply);
			}
			// The dungeon's level loads behind the pre-dungeon dialog and the loading screen.
			ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.PRE_DUNGEON_DIALOG, null);
			Common.UI.LoadingScreen.Show(instance.GetLevelName(), null, Common.UI.LoadingScreen.Mode.Full);
		}

		/// <summary>The dungeon's info on the map; null while the server has told none.</summary>
		public DungeonInfo GetInfo(int mapId, int dungeonId)
		{
			Dictionary<int, DungeonInfo> map;
			DungeonInfo info;
			return dungeonInfo.TryGetValue(mapId, out map) && map.TryGetValue(dungeonId, out info) ? info : null;
		}

		/// <summary>The dungeon is open at the difficulty (on that difficulty's map).</summary>
		public bool IsUnlockedDifficulty(int dungeonId, DungeonDifficultyLevel difficulty)
		{
			DungeonInfo info = GetInfo(difficulty.id, dungeonId);
			return info != null && info.unlocked;
		}

		/// <summary>The highest difficulty (map) the dungeon is open at; -1 when none.</summary>
		public int GetUnlockedDifficulty(int dungeonId)
		{
			int unlocked = -1;
			foreach (int mapId in dungeonInfo.Keys) {
				DungeonInfo info = GetInfo(mapId, dungeonId);
				if (info != null && info.unlocked && mapId > unlocked) {
					unlocked = mapId;
				}
			}
			return unlocked;
		}

		/// <summary>The dungeon is open, or follows an open dungeon, on some map.</summary>
		public bool IsUnlockable(int dungeonId)
		{
			foreach (Dictionary<int, DungeonInfo> map in dungeonInfo.Values) {
				foreach (DungeonInfo info in map.Values) {
					if (info.unlocked && (info.id == dungeonId || info.next_dungeons != null && Array.IndexOf(info.next_dungeons, dungeonId) >= 0)) {
						return true;
					}
				}
			}
			return false;
		}

		public DungeonInfo GetOrCreateInfo(int mapId, int dungeonId)
		{
			// mapId must already be a key in dungeonInfo, or the indexer throws
			// KeyNotFoundException. SetInfo and TakePendingUnlocks need the same for
			// unlockedDungeons.
			if (dungeonInfo[mapId].ContainsKey(dungeonId)) {
				return dungeonInfo[mapId][dungeonId];
			}

			// A default, locked entry is created only for dungeons in the progression data.
			// Unknown ids return null.
			if(ObjectManagerHub.Instance.Static.DungeonProgressionLoader.FindDungeonProgression(dungeonId, mapId) != null) {
				var info = new DungeonInfo();
				info.id = dungeonId;
				SetInfo(mapId, info);
				return info;
			}

			return null;
		}

		public void SetInfo(int mapId, DungeonInfo d)
		{
			// Read by GetTimeSinceUpdate.
			_lastRetryTimeStamp = DateTime.Now.ToUnixTimestamp();

			// Only a change of an existing entry counts as an unlock. A first entry that is
			// already unlocked is not queued.
			if (dungeonInfo[mapId].ContainsKey(d.id)) {
				if (!dungeonInfo[mapId][d.id].unlocked && d.unlocked) {
					unlockedDungeons[mapId].Add(d.id);
				}
			}

			dungeonInfo[mapId][d.id] = d;
		}

		/// <summary>
		/// Returns the queued unlocks and clears them.
		/// </summary>
		public List<int> TakePendingUnlocks(int mapId)
		{
			var list = unlockedDungeons[mapId];
			unlockedDungeons[mapId] = new List<int>();

			return list;
		}

		/// <summary>
		/// Returns -1 when nothing was entered since the last call.
		/// </summary>
		public int TakeLastEnteredDungeon()
		{
			var value = lastPosition;
			lastPosition = -1;
			return value;
		}

		/// <summary>A difficulty page of the map's dungeon panel was chosen: the panel opens on it next time.</summary>
		public void WorldMapDifficultyClick(int difficulty)
		{
			PlayerPrefsUtil.SetInt("LastSelectedDifficulty", difficulty);
		}

		/// <summary>The best scores of the dungeons that earned a star, added up over the maps.</summary>
		public int GetTotalHighest1StarScore()
		{
			var total = 0;
			foreach (var map in dungeonInfo.Values) {
				foreach (var dungeon in map.Values) {
					if (dungeon.star_rating > 0) {
						total += dungeon.highscore;
					}
				}
			}
			return total;
		}

		public int GetTotalStarRating()
		{
			var count = 0;
			foreach (var mapId in dungeonInfo.Keys) {
				foreach (var dungeon in dungeonInfo[mapId]) {
					count += dungeon.Value.star_rating;
				}
			}

			return count;
		}
	}
}
