using System.Collections.Generic;
using Common.EventManagement;
using Newtonsoft.Json.Linq;
using Server;

namespace Common.Dungeon
{
	/// <summary>
	/// Counts the monsters killed on the current floor, by blueprint id, and adds the counts to the
	/// next request that reports the floor. A closing run waits for a last report, sent even with
	/// no counts, until the server answers it.
	/// </summary>
	public class DungeonFloorObserver
	{
		public const string FloorCountKey = "floor_count";

		private Dictionary<string, int> kills = new Dictionary<string, int>();
		private bool waitingForResponse;

		public DungeonFloorObserver()
		{
			Events.Instance.AddListener<MonsterKillEvent>(OnMonsterKill);
		}

		private void OnMonsterKill(MonsterKillEvent e)
		{
			string id = e.Monster != null ? e.Monster.idString : string.Empty;
			int count;
			kills.TryGetValue(id, out count);
			kills[id] = count + 1;
		}

		public bool ShouldSendFloorCountResponse()
		{
			return kills.Count > 0 || waitingForResponse;
		}

		public void SetWaitingForResponse()
		{
			waitingForResponse = true;
		}

		/// <summary>
		/// A CompositeRequestDelegate: writes the counts into the payload; the answer ends the wait.
		/// </summary>
		public ServerCallback GetFloorCountRequest(JObject payload)
		{
			payload[FloorCountKey] = JObject.FromObject(kills);
			return OnFloorCountResponse;
		}

		private void OnFloorCountResponse(JObject response)
		{
			waitingForResponse = false;
		}

		/// <summary>A new floor (or wave) begins with no counts.</summary>
		public void ClearFloorData()
		{
			kills = new Dictionary<string, int>();
		}
	}
}
