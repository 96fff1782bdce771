using Common.Util;
using Newtonsoft.Json.Linq;

namespace Common.Messaging
{
	/// <summary>
	/// A reward or action a message carries, read from its JSON. A subclass reads its fields
	/// (Load), says whether it can be granted now (CanApply), grants it (Apply), describes itself
	/// and folds a like attachment into itself (TryMerge).
	/// </summary>
	public abstract class Attachment : IAttachment
	{
		/// <summary>
		/// The attachment's code in the message (MessageUtil.CreateAttachment).
		/// </summary>
		private int type;

		private bool claimed;

		protected Attachment(JObject data)
		{
			LoadFromJson(data);
		}

		public abstract bool Apply();

		public abstract bool CanApply();

		public abstract void Load(JObject data);

		public virtual string GetDescription()
		{
			return string.Empty;
		}

		/// <summary>
		/// Only attachments of the same kind merge; the base merges nothing.
		/// </summary>
		public virtual bool TryMerge(IAttachment other)
		{
			return false;
		}

		/// <summary>
		/// Once the server has confirmed the pickup, the attachment is granted the first time
		/// this is asked; true once it was granted.
		/// </summary>
		public bool IsClaimed()
		{
			if (!claimed && CanApply())
			{
				claimed = Apply();
			}
			return claimed;
		}

		/// <summary>
		/// Whether the attachment is due: not granted yet and grantable now.
		/// </summary>
		public bool IsExpired()
		{
			return !claimed && CanApply();
		}

		public void LoadFromJson(JObject data)
		{
			type = MessageUtil.ParseIntField(data);
			Load(data);
		}

		public string GetKey()
		{
			return GetDescription();
		}

		/// <summary>
		/// True when other was folded into this attachment, so it needs no place of its own.
		/// </summary>
		public bool IsSameAs(IAttachment other)
		{
			return TryMerge(other);
		}

		/// <summary>
		/// The attachment's code.
		/// </summary>
		public int GetAmount()
		{
			return type;
		}
	}
}
