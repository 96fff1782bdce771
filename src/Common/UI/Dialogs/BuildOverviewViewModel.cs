/*
 * Drives a skill-build screen made of five slot receivers, a scrollable list of the skills the
 * player has opened, an info label and an equip button. Selecting a slot through a SelectedUIEvent
 * makes it lastSkillReceiver and filters the list to that slot's skill type. Selecting a skill
 * stores its SkillReference, and EquipSkill copies that skill into the chosen slot. UpdateBuild
 * loads the slots from BuildData, and ApplyBuild writes them back into the build's five id fields.
 * UpdateSkillDescriptions rebuilds the filtered lists and the equippedSkills id set, which both
 * the list and the equip button read.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Common.EventManagement;
using Common.Hero;
using Common.Info;
using Common.Item;
using Common.ObjectManager;
using Common.UI.Elements;
using Common.UI.Manager;
using Common.Util;
using Game.Skill;
using Matrix;

namespace Common.UI.Dialogs {

    /// <summary>
    /// Build overview view model.
    /// </summary>
    public partial class BuildOverviewViewModel : ViewModel {

        // Skill type of each receiver slot
        private static readonly SkillType[] SKILLTYPE = {
            SkillType.ACTIVE,
            SkillType.ACTIVE,
            SkillType.PASSIVE,
            SkillType.PASSIVE,
            SkillType.ULTIMATE,
        };

        /// <summary>
        /// Raised with the current lastSkillReceiver, which may be null, after a non-skill
        /// selection, on enable, and after the first slot is triggered.
        /// </summary>
        public delegate void SkillTypeChanged(SkillReceiver lastSkillReceiver);
        public event SkillTypeChanged skillTypeSetted;

        // Needed references
        public List<SkillReceiver> skillReceivers;
        /// <summary>
        /// Receives either the type-filtered list or the full opened-skill list, always together
        /// with equippedSkills.
        /// </summary>
        public SkillsScrollView allSkills;
        public UILabel infoLabel;
        public UIButton equipButton;

        // Setted data
        private SkillReceiver lastSkillReceiver;
        /// <summary>
        /// Skill picked in the list. It is cleared on each slot selection unless the same selected
        /// object also carries a SkillReference.
        /// </summary>
        private SkillReference skillRef = null;
        private BuildData buildData;

        // Helpers
        private List<SkillDescription> allChildSkills = new List<SkillDescription>();
        /// <summary>
        /// Holds a list for every SkillType value, so UpdateSkillList can index by any slot's type
        /// without a missing key.
        /// </summary>
        private Dictionary<SkillType, List<SkillDescription>> allSkillsByType = new Dictionary<SkillType, List<SkillDescription>>();
        /// <summary>
        /// Ids of the skills the slots hold now. The equip button is hidden for a picked skill
        /// whose id is in this set.
        /// </summary>
        public HashSet<int> equippedSkills = new HashSet<int>();

        /// <summary>
        /// BuildData is fetched and each slot's type is assigned only on the first call, while
        /// buildData is still null. The equip handler and the two event listeners are added on
        /// every call.
        /// </summary>
        public override void InitViewModel() {
            if (null == buildData) {
                buildData = GetComponent<BuildData>();

                // Init different types
                for (int i = 0, count = SKILLTYPE.Length; i < count; ++i) {
                    SkillType skillType = SKILLTYPE[i];
                    // Slot i takes SKILLTYPE[i], so skillReceivers needs at least five entries in
                    // this order: two active, two passive and one ultimate.
                    SkillReceiver receiver = this.skillReceivers[i];
                    receiver.SetData(skillType);
                }
            }

            // Register equip button
            EventDelegate.Add(equipButton.onClick, EquipSkill);

            UpdateEquipButtonState();
            UpdateBuild();

            Events.Instance.AddListener<SelectedUIEvent>(OnSelectedUIEvent);
            Events.Instance.AddListener<HeroChangedEvent>(OnHeroChanged);
        }

        /// <summary>
        /// Equips the skill.
        /// </summary>
        public void EquipSkill() {
            // The button is only shown while lastSkillReceiver and skillRef are both set, and this
            // call relies on both.
            this.lastSkillReceiver.SetSkill(skillRef.GetSkill());
            UpdateEquipButtonState();
        }



        /// <summary>
        /// Puts a skill into a slot of the given type. If any slot already holds the skill's id, a
        /// generic popup is shown and nothing changes. The last selected slot is tried first even
        /// if it is filled. If there is no selected slot, or its type differs, the last slot of
        /// that type is used, but only while it is empty. For example, a passive dropped while an
        /// active slot is selected goes to slot 3, and only if slot 3 is empty.
        /// </summary>
        public void SetSkill(SkillType skill, SkillDescription skillDescription) {
            bool noSkillSet = true;
            SkillReceiver receiverBySkill = null;

            foreach (var receiver in skillReceivers) {

                // Check if skill is already set
                if (receiver.GetSkill() != null && receiver.GetSkill().GetId() == skillDescription.GetId()) {
                    noSkillSet = false;
                    SkillUtil.ShowGenericPopupFirst();
                    break;
                }

                // Keeps the last match. With SKILLTYPE that is index 1 for ACTIVE, 3 for PASSIVE
                // and 4 for ULTIMATE.
                if (receiver.GetSkillType() == skill) {
                    receiverBySkill = receiver;
                }

            }

            if (noSkillSet) {
                if (lastSkillReceiver == null || !SetReceiverSkill(lastSkillReceiver, skillDescription, skill, false)) {
                    SetReceiverSkill(receiverBySkill, skillDescription, skill, true);
                }
            }
        }

        /// <summary>
        /// Returns true only when the slot's type matches and, if checkSkillSet is true, the slot
        /// is still empty.
        /// </summary>
        private bool SetReceiverSkill(SkillReceiver receiver, SkillDescription skillDescription, SkillType skill, bool checkSkillSet) {
            if (checkSkillSet) {

                if (receiver.IsSkillSet()) {
                    return false;
                }
            }

            if (receiver.GetSkillType() == skill) {
                receiver.SetSkill(skillDescription);
                return true;
            }

            return false;
        }



        /// <summary>
        /// Writes each slot's skill id into the Build field at the same position (0 to 4) and
        /// reports whether any field counted as changed.
        /// </summary>
        public bool ApplyBuild() {
            // We dont have initialized BuildOverView yet
            if (null == buildData) {
                return false;
            }

            int order = 0;
            bool buildChanged = false;

            foreach (var receiever in this.skillReceivers) {
                bool changed = false;
                var skill = receiever.GetSkill();

                switch (order) {
                    case 0:
                        changed = AssignSkill(skill, ref buildData.GetData().active1);
                        break;
                    case 1:
                        changed = AssignSkill(skill, ref buildData.GetData().active2);
                        break;
                    case 2:
                        changed = AssignSkill(skill, ref buildData.GetData().passive1);
                        break;
                    case 3:
                        changed = AssignSkill(skill, ref buildData.GetData().passive2);
                        break;
                    case 4:
                        changed = AssignSkill(skill, ref buildData.GetData().ultimate);
                        break;
                }

                // Once a change is seen it stays true, and the later slots are still written.
                buildChanged = buildChanged ? buildChanged : changed;

                order++;
            }

            return order >= skillReceivers.Count && buildChanged;
        }

        /// <summary>
        /// Stores the skill's id, or 0 for an empty slot, through the ref field. It returns true
        /// when the id differs from the old value and also whenever the slot is empty. For example,
        /// an old value of 12 with skill 12 gives false, and an old value of 12 with no skill
        /// stores 0 and gives true.
        /// </summary>
        private bool AssignSkill(SkillDescription skill, ref ObscuredInt currentSkillId) {
            // The old value is copied out before the ref field is overwritten, so the comparison
            // below uses it.
            int id = currentSkillId;
            currentSkillId = skill != null ? skill.id : 0;
            return skill == null || skill.GetId() != id;
        }

        /// <summary>
        /// Updates the build.
        /// </summary>
        private void UpdateBuild() {
            // Reset helpers
            equippedSkills.Clear();

            // Get data of build
            Build build = buildData.GetData();
            // Ids are read by position against the slots, so this list needs at least five
            // entries.
            List<int> activeSkills = build.GetSlotIds();

            List<int> sortedSkills = activeSkills;

            // Unset equiped skills
            for (int order = 0, count = SKILLTYPE.Length; order < count; ++order) {
                SkillReceiver receiever = this.skillReceivers[order];
                // Cleared first, so a slot whose id has no blueprint ends up empty instead of
                // keeping an earlier skill.
                receiever.ResetSkill();

                if (ObjectManagerHub.Instance.Static.SkillInfo.GetBlueprint(sortedSkills[order]) != null) {
                    receiever.SetSkill((SkillDescription)ObjectManagerHub.Instance.Static.SkillInfo.GetBlueprint(sortedSkills[order]));
                } else {
                    receiever.UpdateColors();
                }
            }

            // Runs after the slots are filled, so equippedSkills reflects the loaded build.
            UpdateSkillDescriptions();

            // Shows the whole opened-skill list, unfiltered by slot type.
            allSkills.Set(allChildSkills, equippedSkills);
        }

        /// <summary>
        /// Can assign skill to current skillslot
        /// </summary>
        /// <param name="skill">Skill.</param>
        public bool CanAssignSkill(SkillDescription skill) {
            // Returns false when any slot already holds a skill with the same id. Empty slots are
            // skipped.
            foreach (var skillReceiver in this.skillReceivers) {
                SkillDescription assignedSkill = skillReceiver.GetSkill();
                if (assignedSkill != null) {
                    if (assignedSkill.id == skill.id) {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Ons the selected U event.
        /// </summary>
        /// <param name="e">The selected UI event.</param>
        private void OnSelectedUIEvent(SelectedUIEvent e) {
            // Last Skillreceiver
            if (e.EventType == UI_ELEMENT_TYPE.SKILL_RECEIVER ||
                e.EventType != UI_ELEMENT_TYPE.SKILL) {

                // Becomes null when the selected object has no SkillReceiver.
                lastSkillReceiver = e.SelectedGameObject.GetComponent<SkillReceiver>();

                // Set the data that we can filter by skill type
                if (lastSkillReceiver != null) {
                    // Refilters the list to the selected slot's type.
                    UpdateSkillList();
                }

                // Drops an earlier skill pick, so the equip button does not carry it over to the
                // newly selected slot.
                skillRef = null;

                if (skillTypeSetted != null)
                {
                    skillTypeSetted(lastSkillReceiver);
                }
            }

            // Checked for every event, so a SKILL selection changes only skillRef and the info
            // text and keeps the chosen slot.
            var skillReference = e.SelectedGameObject.GetComponent<SkillReference>();

            if (skillReference != null) {
                // Last skill
                skillRef = skillReference;
            }

            IInfo info = e.SelectedGameObject.GetInterface<IInfo>();

            if (info != null) {
                InfoData data = info.GetInfoText();

                // Skipped info texts are not shown
                if (!data.isSkipped) {
                    infoLabel.text = info.GetInfoText().text;
                }
            }

            // Rechecked last because both lastSkillReceiver and skillRef may have changed above.
            UpdateEquipButtonState();
        }

        /// <summary>
        /// Updates the skill list.
        /// </summary>
        public void UpdateSkillList() {
            UpdateSkillDescriptions();

            // With no slot selected the full opened-skill list is shown; otherwise only skills of
            // that slot's type are shown.
            allSkills.Set(lastSkillReceiver != null ? allSkillsByType[lastSkillReceiver.GetSkillType()] : allChildSkills, equippedSkills);
        }

        private void OnHeroChanged(HeroChangedEvent e) {
            // Reloads BuildData from the current build and redraws the slots.
            GetComponent<BuildData>().SetData(SkillUtil.GetCurrentBuild());
            UpdateBuild();
        }

        private void OnEnable() {
            // Each time the dialog is enabled, the info text and slot selection are cleared and
            // the list is shown unfiltered.
            infoLabel.text = string.Empty;
            lastSkillReceiver = null;

            if (skillTypeSetted != null)
            {
                skillTypeSetted(lastSkillReceiver);
            }

            UpdateSkillList();

            UpdateEquipButtonState();

            // Selects the first slot after a 0.01 delay through Invoker.InvokeUnscaled.
            Invoker.InvokeUnscaled(TriggerFirstReceiver, 0.01f);
        }

        private void OnDisable() {
            // Cancels the pending first-slot selection if the object is disabled before it fires.
            Invoker.CancelInvokeUnscaled(TriggerFirstReceiver);
        }

        /// <summary>
        /// Triggers the first skillreceiver.
        /// </summary>
        private void TriggerFirstReceiver() {
            // Selects slot 0, then raises skillTypeSetted with whatever lastSkillReceiver holds
            // afterwards.
            skillReceivers[0].GetComponent<SelectedUIElement>().Trigger();

            if (skillTypeSetted != null)
            {
                skillTypeSetted(lastSkillReceiver);
            }
        }

        private void UpdateEquipButtonState() {
            // Visible only with a selected slot and a picked skill whose id is not in
            // equippedSkills.
            equipButton.gameObject.SetActive(lastSkillReceiver != null
                                             && skillRef != null
                                             && skillRef.GetSkill() != null
                                             && !(equippedSkills.Contains(skillRef.GetSkill().GetId())));
        }

        private void OnDestroy() {
            // Unregister event
            Events.Instance.RemoveListener<SelectedUIEvent>(OnSelectedUIEvent);
            // Removes the listeners that InitViewModel added.
            Events.Instance.RemoveListener<HeroChangedEvent>(OnHeroChanged);
        }

        public SkillReceiver GetLastSkillReceiver() {
            return lastSkillReceiver;
        }

        /// <summary>
        /// The skills the player has opened (level above 0), all of them and by type, and the ids
        /// the slots hold.
        /// </summary>
        private void UpdateSkillDescriptions() {
            // Rebuilt from scratch on each call, and every SkillType gets a fresh, possibly empty
            // list.
            allChildSkills.Clear();
            allSkillsByType.Clear();
            foreach (SkillType type in System.Enum.GetValues(typeof(SkillType))) {
                allSkillsByType[type] = new List<SkillDescription>();
            }
            foreach (SkillDescription skill in ObjectManagerHub.Instance.Static.SkillInfo.SkillBlueprintList()) {
                if (ObjectManagerHub.Instance.SkillManager.Get(skill.GetId()).level > 0) {
                    allChildSkills.Add(skill);
                    allSkillsByType[skill.type].Add(skill);
                }
            }
            // Taken from what the slots hold now, not from BuildData, so slot changes not yet
            // applied still count as equipped.
            equippedSkills.Clear();
            foreach (SkillReceiver receiver in skillReceivers) {
                if (receiver.GetSkill() != null) {
                    equippedSkills.Add(receiver.GetSkill().GetId());
                }
            }
        }
    }
}
