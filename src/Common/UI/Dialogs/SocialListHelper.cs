/*
 * Turns social players into list entries: one entry per player, with SOCIAL_ID, LEVEL and ICON_URL
 * metadata and one label joining the name with the level in green. An empty player list yields an
 * empty entry list.
 */
using System.Collections.Generic;
using Common.UI.NGUI.List;
using Common.Social;
using Common.Util;

namespace Common.UI.Dialogs
{
    public static class SocialListHelper
    {
        public static List<ListEntryData> BuildEntries(List<SocialPlayer> players)
        {
            List<ListEntryData> entries = new List<ListEntryData>();
            foreach (SocialPlayer player in players)
            {
                ListEntryData entry = new ListEntryData(new string[0]);
                entry.metaData["SOCIAL_ID"] = player.GetSocialId();
                entry.metaData["LEVEL"] = player.GetLevel();
                // SocialList.OnFormatTexture reads this key to load each friend's icon.
                entry.metaData["ICON_URL"] = player.GetIconUrl();
                entry.labels.Add(TextUtil.JoinWithComma(new string[]
                {
                    player.GetName(),
                    TextUtil.FormatColoredText(player.GetLevel(), ColorUtil.ColorGreen)
                }));
                entries.Add(entry);
            }
            return entries;
        }
    }
}
