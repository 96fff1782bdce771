namespace Common.Social
{
	/// <summary>
	/// The platform's gaming service (sign-in, linked account), reached through its
	/// GamingServiceImpl.
	/// </summary>
	public class GamingService
	{
		/// <summary>The gaming platform an implementation serves.</summary>
		public enum Platform
		{
		}
	}
}
