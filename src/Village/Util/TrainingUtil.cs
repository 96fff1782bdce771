/*
 * Fetches the active hero's training partners from the game server and turns them into list rows
 * for the training screen. LoadTrainingPartners keeps the callback given to its constructor and
 * calls it from the response handler set up in Request. The callback receives the response's
 * "inn_bootlegs" array converted to PartnerData. TrainingUtil builds the rows: either one
 * placeholder row with two messages, or one row for each partner.
 */
using System;
using System.Collections.Generic;
using Common.UI.NGUI.List;
using Common.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Server;
using Village.Buildings;
using Common.Hero;

namespace Village.Util
{
    [Serializable]
    public class PartnerData
    {
        /// <summary>
        /// The JsonProperty names are the response's keys; the field names differ from them.
        /// </summary>
        [JsonProperty("player_id")]
        public string playerId;
        [JsonProperty("player_name")]
        public string playerName;
        [JsonProperty("unique_items")]
        public JArray uniqueItems;
        [JsonProperty("hero_data")]
        public HeroData heroData;
        [JsonProperty("traits")]
        public int[] traits;
    }

    public class LoadTrainingPartners
    {
        public delegate void OnLoad(List<PartnerData> list);
        private OnLoad _callback;
        public LoadTrainingPartners(OnLoad onLoad)
        {
            _callback = onLoad;
        }
        public void Request()
        {
            JObject requestBuilder = new JObject();
            // The request carries only the active hero's id, so an active hero must exist before
            // Request is called.
            requestBuilder.Add("hero_id", Common.ObjectManager.ObjectManagerHub.Instance.HeroManager.GetActiveHero().GetID());
            var req = GameServer.Send("get_training_partner_list", requestBuilder, (query) =>
            {
                // Only the presence of a "success" key is checked; its value is not read. Without
                // the key the callback is never called.
                bool success = query["success"] != null;
                if (success)
                {
                    _callback(query["inn_bootlegs"].ToObject<List<PartnerData>>());
                }
            });
        }
    }

    public static class TrainingUtil
    {
        public static ListEntryData GetDefaultListEntry()
        {
            ListEntryData data = new ListEntryData(new string[0]); 
            data.labels.Add(LocaUtil.Get("training_no_partner_1"));
            data.labels.Add(LocaUtil.Get("training_no_partner_2"));
            return data;
        }
        public static List<ListEntryData> ConvertPartnerDataToListEntry(List<PartnerData> partners)
        {
            List<ListEntryData> list = new List<ListEntryData>();
            foreach (var item in partners)
            {
                // The row starts with no labels and gets the player name, then the quality label.
                ListEntryData data = new ListEntryData(new string[0]);
                data.labels.Add(item.playerName);
                // The quality label is taken from the partner hero's level.
                data.labels.Add(HeroUtil.GetQualityLabel(item.heroData.level));
                // Stored as "heroId|playerId", e.g. hero 42 of player p7 gives "42|p7", the key
                // the training screen finds its partners by.
                data.metaData[ListEntry.PARTNER_ID_KEY] = item.heroData.id.ToString() + "|" + item.playerId.ToString();
                list.Add(data);
            }
            return list;
        }
    }
}
