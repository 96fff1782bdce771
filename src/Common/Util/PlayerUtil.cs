/*
 * Turns server player lists and the local friend map into UI list rows, and adds the active hero's
 * rounded level and power to an outgoing JSON payload.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using Common.ObjectManager;
using Common.UI.NGUI.List;
using Common.UI.Dialogs;
using Common.Hero;
using Common.Social;
using Newtonsoft.Json.Linq;

namespace Common.Util {
	public partial class PlayerUtil : MonoBehaviour {

		/// <summary>
		/// If the "players" key is missing, the JObject indexer returns null, and ParsePlayers
		/// turns that into an empty list.
		/// </summary>
		public static List<ListEntryData> ParseSearchResponse(JObject data) {

			JToken players = data["players"];

			List<PlayerData> list = ParsePlayers(players);

			List<ListEntryData> returned = PlayerUtil.GetEntryData(list);

			return returned;

		}

		/// <summary>
		/// The players of a server answer; none for no list.
		/// </summary>
		public static List<PlayerData> ParsePlayers(JToken players) {

			return players == null ? new List<PlayerData>() : players.ToObject<List<PlayerData>>();

		}

		public static List<ListEntryData> GetFriends(Dictionary<string, Player> friends) {

			List<PlayerData> data = new List<PlayerData>();

			// Each friend becomes a PlayerData, so friends go through the same row-building path
			// as search results.
			foreach (Player player in new List<Player>(friends.Values))
			{

				data.Add(player.ToPlayerData());

			}

			return PlayerUtil.GetEntryData(data);


		}

		public static List<ListEntryData> GetEntryData(List<PlayerData> players) {

			List<ListEntryData> returned = new List<ListEntryData>();

			for (int i = 0; i < players.Count; i++)
			{

				ListEntryData data = new ListEntryData(new string[0]);
				{

					// The key is the row's index in the input list, running from 0 to Count-1, not
					// a player id.
					data.key = i;

					data.metaData["userName"] = players[i].screenName;

					// State is 1 for a current friend and 0 for anyone else, checked against
					// FriendManager for each row.
					data.state = ((!ObjectManagerHub.Instance.FriendManager.IsFriend(players[i].id)) ? 0 : 1);

					data.labels.Add(players[i].screenName);

				}

				returned.Add(data);

			}

			return returned;

		}

		public static void AddHeroStats(JObject payload) {

			JObject hero_stats = new JObject();

			if (ObjectManagerHub.Instance != null)
			{


			Hero.Hero hero = ObjectManagerHub.Instance.HeroManager.GetActiveHero();

			if (hero != null)
			{

				hero_stats.Add("hero_level", Mathf.RoundToInt(hero.GetLevel()));

				hero_stats.Add("power", Mathf.RoundToInt(AttributeUtil.GetTotalEquippedPower(hero)));

				}

			}

			// The key is always added, as an empty object when there is no hub or active hero;
			// JObject.Add throws if the payload already has "hero_stats".
			payload.Add("hero_stats", hero_stats);

		}

	}

}
