namespace Common.ObjectManager
{
	/// <summary>
	/// Whether notifications (quest deliveries...) are held back, as the intro tutorial does
	/// while it leads the player.
	/// </summary>
	public class NotificationManager
	{
		public bool IsBlocked { get; private set; }

		public void BlockNotifications(bool block)
		{
			IsBlocked = block;
		}
	}
}
