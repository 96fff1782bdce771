using Game.Skill;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// One skill slot of a build: it takes skills of its type only (SetData) and shows the skill
	/// it holds, or its empty state.
	/// </summary>
	public class SkillReceiver : MonoBehaviour
	{
		public delegate void SkillEquipped(SkillDescription skill);

		/// <summary>Told each skill put into this slot.</summary>
		public SkillEquipped onSkillEquipped;

		public UISprite icon;
		public GameObject emptyState;

		private SkillType skillType;
		private SkillDescription skill;

		public void SetData(SkillType type)
		{
			skillType = type;
			UpdateColors();
		}

		public SkillType GetSkillType()
		{
			return skillType;
		}

		public SkillDescription GetSkill()
		{
			return skill;
		}

		public bool IsSkillSet()
		{
			return skill != null;
		}

		public void SetSkill(SkillDescription skill)
		{
			this.skill = skill;
			UpdateColors();
			if (skill != null && onSkillEquipped != null)
			{
				onSkillEquipped(skill);
			}
		}

		public void ResetSkill()
		{
			skill = null;
			UpdateColors();
		}

		/// <summary>Shows the held skill's icon, or the empty state when the slot is empty.</summary>
		public void UpdateColors()
		{
			if (icon != null)
			{
				icon.spriteName = skill != null ? skill.GetIcon() : string.Empty;
				icon.enabled = skill != null;
			}
			if (emptyState != null)
			{
				emptyState.SetActive(skill == null);
			}
		}
	}
}
