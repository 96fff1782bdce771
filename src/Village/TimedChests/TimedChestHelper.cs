using Common.Util;

namespace Village.TimedChests
{
	public static class TimedChestHelper
	{
		/// <summary>
		/// Shows the time left on the label, or that the chest can be opened.
		/// </summary>
		public static void SetTime(UILabel label, int timeLeft)
		{
			label.text = timeLeft > 0 ? TextUtil.FormatTimeSpan(timeLeft) : LocaUtil.GetText("TIMED_CHEST_READY");
		}
	}
}
