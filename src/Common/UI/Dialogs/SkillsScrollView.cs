/*
 * Shows a scrolling list of skill descriptions and marks which ones are equipped. Set numbers the
 * skills by list position and sizes the view. ConfigureGameObject then gives each row its skill,
 * or null past the end, along with whether its id is in the equipped set. An overlay is shown
 * whenever SkillUtil finds no hero overview for this object, checked at initialization and on each
 * enable.
 */
using Game.Skill;
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.EventManagement;
using Common.UI.Elements;
using Common.Util;

namespace Common.UI.Dialogs
{
    public class SkillsScrollView : WrapperScrollView
    {
        public GameObject dungeonOverlay;
        /// <summary>
        /// Keyed by position in the list passed to Set, from 0, so row index maps straight to a
        /// skill.
        /// </summary>
        private Dictionary<int, SkillDescription> skillDescriptions = new Dictionary<int, SkillDescription>();

        private Dictionary<GameObject, SkillReference> cachedSkillReferences = new Dictionary<GameObject, SkillReference>();
        /// <summary>
        /// Holds the set passed to Set itself, so changes the caller makes to it later show up on
        /// the next row configuration.
        /// </summary>
        private HashSet<int> equippedSkillIDs = new HashSet<int>();

        private SkillReference currentEquip;
        private SkillReceiver currentRcv;

        protected override void Initialize()
        {
            base.Initialize();

            UpdateBuildChangeableState();
        }

        public void Set(List<SkillDescription> skills, HashSet<int> equippedSkills)
        {
            skillDescriptions.Clear();
            int i = 0;
            foreach (SkillDescription skill in skills)
            {
                // Add is safe here because the dictionary is cleared first and i is a fresh
                // counter.
                skillDescriptions.Add(i, skill);
                ++i;
            }
            equippedSkillIDs = equippedSkills;

            SetupSize(skillDescriptions.Count);
        }

        protected override void OnEnableActions()
        {
            UpdateBuildChangeableState();
        }

        private void UpdateBuildChangeableState() //handle locking the ability to change 
        {
            // The overlay is active exactly when no hero overview is found for this game object.
            dungeonOverlay.SetActive(!SkillUtil.HasHeroOverview(gameObject));
        }

        protected override void ProcessSelectedUIElement(SelectedUIEvent e)
        {
            // Only events whose type is not SKILL update the selection.
            if (e.EventType != UI_ELEMENT_TYPE.SKILL)
            {
                currentEquip = e.SelectedGameObject.GetComponent<SkillReference>();
                if (!Equals(currentEquip, default(SkillReference)))
                {
                    // The selection is stored as column 1 with the skill's id as the row, not its
                    // position in the list.
                    selectedCol = 1;
                    selectedRow = currentEquip.GetSkill().GetId();
                }
            }
        }

        protected override void ConfigureGameObject(GameObject go, int index, int realIndex, SelectedUIElement[] cachedElements)
        {
            //skillDescriptions indexing starts at 0!
            if (skillDescriptions.Count > index && index >= 0)
            {
                GetCachedSkillReference(go).SetSkill(skillDescriptions[index], equippedSkillIDs.Contains(skillDescriptions[index].GetId()));
            }
            else
            {
                GetCachedSkillReference(go).SetSkill(null, false);
            }
        }

        private SkillReference GetCachedSkillReference(GameObject go)
        {
            SkillReference skillReference = default(SkillReference);
            if (!cachedSkillReferences.TryGetValue(go, out skillReference))
            {
                // Uses the first SkillReference found among the children, inactive ones included.
                // The result is cached per row object.
                skillReference = go.GetComponentsInChildren<SkillReference>(true)[0];
                cachedSkillReferences[go] = skillReference;
            }

            return skillReference;
        }
    }
}
