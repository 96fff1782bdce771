/*
 * Guides the player to equip a skill of one type. If no matching skill is listed, a category hint
 * points at the matching slot's "bottom" child. Otherwise an equip hint tweens from the skill's
 * "top" child to that slot. OnEnable finds the slot, subscribes to the view model's
 * skillTypeSetted event and validates against the last receiver; each later change re-runs
 * ValidateSelection. OnDisable unsubscribes and hides both panels.
 */
using System.Linq;
using Common.UI;
using Common.UI.Dialogs;
using Game.Skill;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = System.Random;

namespace Tutorial
{
    public class EquipSkillMoveControl : MonoBehaviour
    {
        public SkillType skillType;

        public BuildOverviewViewModel viewModel;
        public Transform skillListParent;
        public Transform skillSlotParent;

        public GameObject equipHintPanel;
        public Transform equipSlotTransform;
        public Vector3 slotOffset;

        public Transform equipSkillTransform;
        public Vector3 skillOffset;

        public GameObject categoryHintPanel;
        private HintPointer categoryPointer;


        void OnEnable()
        {
            // Both are cleared on each enable so that a slot or skill found during an earlier
            // activation is not reused.
            this.equipSlotTransform = null;
            this.equipSkillTransform = null;

            TweenTransform equipTweenTransform = this.equipHintPanel.GetComponentInChildren<TweenTransform>();
            if (equipTweenTransform != null)
            {
                // The tween stays off until ValidateSelection has given it a from and a to.
                equipTweenTransform.enabled = false;
            }

            viewModel.skillTypeSetted += OnSkillTypeChanged;

            // GetComponentInChildren skips inactive objects by default, so the panel is switched
            // on briefly to find the pointer. The pointer is cached, so this happens only once.
            if(categoryPointer == null)
            {
                categoryHintPanel.SetActive(true);
                categoryPointer = categoryHintPanel.GetComponentInChildren<HintPointer>();
                categoryHintPanel.SetActive(false);
            }
            
            // The first receiver whose type equals skillType becomes the slot; the loop stops
            // there.
            SkillReceiver[] skillReceivers = skillSlotParent.GetComponentsInChildren<SkillReceiver>();
            foreach (SkillReceiver skillReceiver in skillReceivers)
            {
                SkillType receiveType = skillReceiver.GetSkillType();
                if(receiveType == skillType)
                {
                    equipSlotTransform = skillReceiver.transform;
                    break;
                }
            }

            SkillReceiver lastSkillReceiver = viewModel.GetLastSkillReceiver();
            ValidateSelection(lastSkillReceiver);
        }

		void OnSkillTypeChanged(SkillReceiver lastSkillReceiver)
		{
            ValidateSelection(lastSkillReceiver);
		}

        private Transform GetEquipSkillTransform(SkillReceiver lastSkillReceiver)
        {
			// A skill is found only when the last receiver has skillType. It is then the first
			// non-null list entry whose skill has that type.
			if(lastSkillReceiver != null)
			{
                SkillType lastSkillType = lastSkillReceiver.GetSkillType();
                if (lastSkillType == skillType)
                {
                    SkillReference[] skillReferences = skillListParent.GetComponentsInChildren<SkillReference>();
                    foreach (SkillReference skillReference in skillReferences)
                    {
                        if(skillReference != null)
                        {
                            SkillDescription skillDesc = skillReference.GetSkill();
                            if(ReferenceEquals(skillDesc, null)==false && skillDesc.type == skillType)
                            {
                                return skillReference.transform;
                            }
                        }
                    }
                }
			}
            return null;
        }

        void ValidateSelection(SkillReceiver lastSkillReceiver)
        {
            // Example: if the last receiver has another type, the result is null, so the category
            // hint points at the slot.
            this.equipSkillTransform = GetEquipSkillTransform(lastSkillReceiver);
            if (this.equipSkillTransform == null)
            {
                categoryHintPanel.SetActive(true);
                equipHintPanel.SetActive(false);

                categoryPointer.SetTarget(GetSlotTransform());
            }
            else
            {
                categoryHintPanel.SetActive(false);
                equipHintPanel.SetActive(true);

                TweenTransform equipTweenTransform = this.equipHintPanel.GetComponentInChildren<TweenTransform>();
                equipTweenTransform.enabled = true;
                // The tween runs between the child transforms named "top" on the skill and
                // "bottom" on the slot.
                equipTweenTransform.from = this.equipSkillTransform.Find("top");
                equipTweenTransform.to = GetSlotTransform();
                // Resetting before playing restarts the motion from the skill on every validation.
                equipTweenTransform.ResetToBeginning();
                equipTweenTransform.PlayForward();
            }

        }

        Transform GetSlotTransform()
        {
            // This depends on equipSlotTransform having been found in OnEnable.
            return this.equipSlotTransform.Find("bottom");
        }

		void OnDisable()
		{
            viewModel.skillTypeSetted -= OnSkillTypeChanged;

            this.categoryHintPanel.SetActive(false);
            this.equipHintPanel.SetActive(false);
		}
	}
}
