/*
 * Completes a tutorial step when a skill of skillEquipType is equipped. Activation subscribes
 * OnSkillEquipped to every SkillReceiver found under skillReceiverRoot, while deactivation and
 * BeforeUnregister both unsubscribe and drop the array. On a matching equip, the
 * onSuccessDeactivate keys are removed, onSuccessAction is added and each value set is applied.
 */
using System;
using UnityEngine;
using Common.UI.Dialogs;
using Common.ObjectManager;
using Game.Skill;

namespace Tutorial
{
    public class TutorialSkillEquipAction : TutorialAction
    {
        public GameObject skillReceiverRoot;
        public SkillType skillEquipType;

        SkillReceiver[] skillReceivers;

        public ActionKey onSuccessAction;
        public ActionKey[] onSuccessDeactivate;
        public TutorialValueSet[] valueSets;

        public bool checkForActive;
        public bool checkForPassive;
        public bool checkForUltimate;

        protected override void SetActive(bool active)
        {
            // If a checked skill is already unlocked, the call returns before listeners or
            // base.SetActive, on activation only.
            if(active && checkForActive)
            {
                bool condition = TutorialUtil.IsPrimarySkillUnlocked();
                if(condition)
                { return; }
            }

            if(active && checkForPassive)
            {
                bool condition = TutorialUtil.IsSecondarySkillUnlocked();
                if(condition)
                { return; }
            }

            if(active && checkForUltimate)
            {
                bool conditon = TutorialUtil.IsTertiarySkillUnlocked();
                if(conditon)
                { return; }
            }

            if (active)
            {
                RegisterListeners();
            }
            else
            {
                UnregisterListeners();
            }

            base.SetActive(active);
        }

        void RegisterListeners()
        {
            // Skips the scan when receivers are already cached, so a repeated activation does not
            // add a second handler to each receiver.
            if(skillReceivers == null || skillReceivers.Length == 0)
            {
                // GetComponentsInChildren without includeInactive skips inactive objects, so an
                // inactive root is switched on just for the search and then switched off again,
                // restoring its earlier state.
                bool skillReceiverRootActive = skillReceiverRoot.activeSelf;
                bool flag = !skillReceiverRootActive;
                if(flag)
                {
                    skillReceiverRoot.SetActive(true);
                }

                skillReceivers = skillReceiverRoot.GetComponentsInChildren<SkillReceiver>();

                if(flag)
                {
                    skillReceiverRoot.SetActive(false);
                }

                foreach(SkillReceiver skillReceiver in skillReceivers)
                {
                    skillReceiver.onSkillEquipped += OnSkillEquipped;
                }
            }
        }

        /// <summary>
        /// Also unsubscribes when the action is unregistered; UnregisterListeners tolerates a
        /// second call because it nulls the array.
        /// </summary>
        protected override void BeforeUnregister()
        {
            UnregisterListeners();
        }

        void UnregisterListeners()
        {
            if(skillReceivers != null)
            {
                foreach(SkillReceiver skillReceiver in skillReceivers)
                {
                    skillReceiver.onSkillEquipped -= OnSkillEquipped;
                }

                // Leaving skillReceivers null makes the next RegisterListeners search the
                // hierarchy again.
                Array.Clear(skillReceivers, 0, skillReceivers.Length);
                skillReceivers = null;
            }
        }

        void OnSkillEquipped(SkillDescription desc)
        {
            // Equips of other skill types change nothing.
            if(desc.type == skillEquipType)
            {
                foreach (var actionKey in onSuccessDeactivate)
                {
                    ObjectManagerHub om = ObjectManagerHub.Instance;
                    om.TutorialManager.RemoveActiveKey(actionKey);
                }

                ObjectManagerHub om2 = ObjectManagerHub.Instance;
                om2.TutorialManager.AddActiveKey(onSuccessAction);

                foreach (var valueSet in valueSets)
                {
                    ObjectManagerHub om3 = ObjectManagerHub.Instance;
                    om3.TutorialManager.pTutorialValues.SetValue(valueSet);
                }
            }
        }
    }
}
