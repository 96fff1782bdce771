/*
 * Leaves only the skill whose unlockItemId equals skillunlockItemId clickable. On activation it
 * disables the colliders of all other skills and sets pointTarget to the matching skill's
 * "CheckBox" child. Deactivation re-enables every cached collider.
 */
using UnityEngine;
using Common.UI.Dialogs;
using Common.Util;
namespace Tutorial
{
    public class TutorialSelectSkillAction : TutorialAction
    {
		public Transform gridParent;
		public int skillunlockItemId;
		
		private SkillReference[] skillReferences;
		
		
		protected override void SetActive(bool active)
		{
			// The skill list is read from gridParent once and reused. Skills added under
			// gridParent later are not included.
			if(null == skillReferences)
			{
				skillReferences = gridParent.GetComponentsInChildren<SkillReference>();
			}
			
			if(active)
			{
				foreach(SkillReference skillRef in skillReferences)
				{
					Game.Skill.SkillDescription skillDescr = skillRef.GetSkill();
					if(skillDescr.unlockItemId != skillunlockItemId)
					{
						Collider c = skillRef.collider;
						c.enabled = false;
					}
					else
					{
						// If several skills match, the last one wins. If none match, pointTarget
						// keeps its earlier value.
						pointTarget = skillRef.transform.Find("CheckBox");
					}
				}
			}
			else
			{
				foreach(SkillReference skillRef in skillReferences)
				{
					Collider c = skillRef.collider;
					c.enabled = true;
				}
			}
			
			base.SetActive(active);
		}
    }
}
