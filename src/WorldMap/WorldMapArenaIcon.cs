using Common.Util;
using UnityEngine;

namespace WorldMap
{
	/// <summary>
	/// The icon over an arena: the time left of its event, and the player level it needs while
	/// the player is below it.
	/// </summary>
	public class WorldMapArenaIcon : MonoBehaviour
	{
		public UILabel remainingTime;
		public UILabel level;
		public GameObject levelLock;

		public void SetRemainingTime(int seconds)
		{
			remainingTime.text = TextUtil.FormatTimeSpanWithUnits(seconds, new string[] { "ui.lb_time" });
		}

		public void SetLvl(int lvl)
		{
			level.text = lvl.ToString();
		}

		public void ShowLevelLock(bool show)
		{
			levelLock.SetActive(show);
		}
	}
}
