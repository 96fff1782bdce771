using System.Collections.Generic;
using Common.ObjectManager;
using Common.UI.NGUI.List;

namespace Common.Util
{
	/// <summary>
	/// Highscore entries as rows of a list: rank, name and score; the player's own row has state 1.
	/// </summary>
	public static class HighscoreUtil
	{
		/// <summary>The header row: the list's title.</summary>
		public static ListEntryData CreatePlayerRow(string locaKey)
		{
			return new ListEntryData(new string[] { LocaUtil.GetText(locaKey) });
		}

		/// <summary>
		/// The first maxEntries entries as rows, the list filled up with empty rows to maxEntries.
		/// </summary>
		public static List<ListEntryData> TrimAndFillData(List<HighscoreEntry> scores, int maxEntries)
		{
			string player = ObjectManagerHub.Instance.Player == null ? null : ObjectManagerHub.Instance.Player.GetId();
			List<ListEntryData> rows = new List<ListEntryData>();
			for (int i = 0; i < maxEntries; i++)
			{
				if (i < scores.Count)
				{
					HighscoreEntry entry = scores[i];
					ListEntryData row = new ListEntryData(new string[] { TextUtil.FormatInteger(entry.rank), entry.name, TextUtil.FormatInteger(entry.score) });
					row.key = entry.rank;
					row.state = entry.user_id == player ? 1 : 0;
					rows.Add(row);
				}
				else
				{
					rows.Add(new ListEntryData(new string[] { "-", "-", "-" }));
				}
			}
			return rows;
		}
	}
}
