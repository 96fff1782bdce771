/*
 * Attachment contract: claimed and expired checks, loading from a Newtonsoft JObject, key,
 * comparison and amount.
 */
using Newtonsoft.Json.Linq;

namespace Common.Messaging
{
	public interface IAttachment
	{
		bool IsClaimed();

		bool IsExpired();

		void LoadFromJson(JObject p0);

		string GetKey();

		bool IsSameAs(IAttachment p0);

		int GetAmount();
	}
}
