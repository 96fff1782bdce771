namespace Common.Social
{
	/// <summary>
	/// A friend from the player's social network, as the platform account lists it.
	/// </summary>
	public class SocialPlayer
	{
		private readonly string socialId;
		private readonly string name;
		private readonly string level;
		private readonly string iconUrl;

		public SocialPlayer(string socialId, string name, string level, string iconUrl)
		{
			this.socialId = socialId;
			this.name = name;
			this.level = level;
			this.iconUrl = iconUrl;
		}

		public string GetSocialId()
		{
			return socialId;
		}

		public string GetName()
		{
			return name;
		}

		public string GetLevel()
		{
			return level;
		}

		public string GetIconUrl()
		{
			return iconUrl;
		}
	}
}
