using Common.Material;
using Common.Util;
using Newtonsoft.Json.Linq;

namespace Common.Messaging
{
	/// <summary>
	/// An amount of cubelets of one material and tier.
	/// </summary>
	public class CubeletAttachment : Attachment, ILootModifier
	{
		private Cubelet cubelet;

		public CubeletAttachment(JObject data) : base(data) { }

		/// <summary>
		/// Cubelets reach the backpack as loot (ModifyLoot), so granting adds nothing more.
		/// </summary>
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
			cubelet = data.ToObject<Cubelet>(JSONUtil.Settings);
		}

		public override string GetDescription()
		{
			return TextUtil.FormatPair(CubeletsUtil.FormatCubeletLabel(cubelet), TextUtil.FormatInteger(cubelet.amount));
		}

		public override bool TryMerge(IAttachment other)
		{
			CubeletAttachment same = other as CubeletAttachment;
			if (same != null && same.cubelet.id == cubelet.id && same.cubelet.tier == cubelet.tier)
			{
				cubelet.amount += same.cubelet.amount;
				return true;
			}
			return false;
		}

		public void ModifyLoot(ILoot loot)
		{
			loot.GetCubelets().Add(cubelet);
		}
	}
}
