using System;
using Blueprint.Factory;
using Common.Type;

namespace Game.Skill
{
	/// <summary>
	/// A skill the heroes can learn: its kind, the effect it runs, its levels (lowest first), the
	/// item that unlocks it and its icon.
	/// </summary>
	[Serializable]
	public class SkillDescription : BlueprintBase, IType
	{
		public SkillType type;
		public string skillEffect;
		public SkillLevel[] levels = new SkillLevel[0];
		public int unlockItemId;
		public string icon;

		public int GetId()
		{
			return id;
		}

		public string GetIcon()
		{
			return icon;
		}

		/// <summary>The description's localization key.</summary>
		public string GetDescription()
		{
			return idString + Common.Util.LocaUtil.DescSuffix;
		}

		public int GetTypeId()
		{
			return id;
		}

		public string GetTypeName()
		{
			return idString;
		}
	}
}
