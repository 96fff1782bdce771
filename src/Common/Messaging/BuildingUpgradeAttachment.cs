using Newtonsoft.Json.Linq;

namespace Common.Messaging
{
	/// <summary>
	/// Tells that a building's upgrade finished; the building takes its level from the server.
	/// </summary>
	public class BuildingUpgradeAttachment : Attachment
	{
		public BuildingUpgradeAttachment(JObject data) : base(data) { }

		public override bool Apply()
		{
			return true;
		}

		public override bool CanApply()
		{
			return true;
		}

		public override void Load(JObject data)
		{
		}
	}
}
