using Game.Skill;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// One entry of the skill list: a skill with its icon and name, checked when the build holds it.
	/// </summary>
	public class SkillReference : MonoBehaviour
	{
		public UISprite icon;
		public UILabel label;
		public GameObject checkBox;

		private SkillDescription skill;

		public void SetSkill(SkillDescription skill, bool equipped)
		{
			this.skill = skill;
			if (icon != null)
			{
				icon.spriteName = skill != null ? skill.GetIcon() : string.Empty;
			}
			if (label != null)
			{
				label.text = skill != null ? Common.Util.LocaUtil.GetText(skill.GetIcon()) : string.Empty;
			}
			if (checkBox != null)
			{
				checkBox.SetActive(equipped);
			}
		}

		public SkillDescription GetSkill()
		{
			return skill;
		}
	}
}
