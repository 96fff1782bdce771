using Common.Util;
using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// Shows one highscore entry: its rank, name and score; no entry empties it.
	/// </summary>
	public class HighscoreEntryDisplay : MonoBehaviour
	{
		public UILabel rank;
		public UILabel playerName;
		public UILabel score;

		public void Set(HighscoreEntry entry)
		{
			rank.text = entry == null ? string.Empty : TextUtil.FormatInteger(entry.rank);
			playerName.text = entry == null ? string.Empty : entry.name;
			score.text = entry == null ? string.Empty : TextUtil.FormatInteger(entry.score);
		}
	}
}
