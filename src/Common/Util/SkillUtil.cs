/*
 * Static helpers that turn a skill's level data into UI text and attribute lists. They read the
 * player's stored level for a skill from SkillManager and use it to pick an entry from the
 * SkillDescription's levels array. That entry is then formatted into a localized description,
 * filled with label, value and color arguments. Non-zero level stats can also be collected into a
 * key/value attribute list. HeroOverview is shared static state that is filled once from a root UI
 * object and then reused. Two fixed OK popups and a lookup of the active hero's build round out
 * the class.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

using Common.ObjectManager;
using Common.UI;
using Common.UI.Dialogs;

using Game.Skill;

namespace Common.Util
{
    public static class SkillUtil
    {
        /// <summary>
        /// Chooses the value color in GetSchemeColorCode: blue maps to ColorUtil.ColorBlue, brown
        /// maps to skillAttributeUpgradedColor.
        /// </summary>
        public enum SkillColorScheme
        {
            blue,
            brown
        }

        #region statics

        /// <summary>
        /// Value color used whenever a scheme other than blue is requested.
        /// </summary>
        private static Color skillAttributeUpgradedColor = ColorUtil.FromRgb(152, 135, 101);

        /// <summary>
        /// Assigned only while null, so the first view model found stays cached even when later
        /// calls pass other GameObjects.
        /// </summary>
        public static HeroOverviewViewModel HeroOverview;

        #endregion

        #region helpFunctions

        /// <summary>
        /// Finds the root UI object of go and takes its HeroOverviewViewModel component; if none is
        /// found the field stays null and the next call tries again.
        /// </summary>
        public static void CacheHeroOverview(GameObject go)
        {
            if (HeroOverview == null)
            {
                HeroOverview = UIExtension.GetRootUIObject(go).GetComponent<Common.UI.Dialogs.HeroOverviewViewModel>();
            }
        }

        /// <summary>
        /// Fills the cache first, so a true result means HeroOverview can be used right away.
        /// </summary>
        public static bool HasHeroOverview(GameObject go)
        {
            CacheHeroOverview(go);
            return HeroOverview != null;
        }

        public static void ShowGenericPopupFirst()
        {
            // Generic popup with localized title and body and a single OK button; the returned
            // GameObject is not used further.
            GameObject tempGO = PopUpUtil.ShowPopUp(LocaUtil.GetText(59003), LocaUtil.GetText(59004), null, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, null, 0);
        }

        public static void ShowGenericPopupSecond()
        {
            GameObject tempGO = PopUpUtil.ShowPopUp(LocaUtil.GetText(59045), LocaUtil.GetText(59078), null, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, null, 0);
        }

        #endregion

        #region Formatted Attribute Functions

        //passes the formatted attribute list to the skill views
        public static List<KeyValuePair<string, FormattedAttributeBase>> BuildLevelAttributes(SkillDescription desc, int level)
        {
            // level is used directly as a zero-based array index, so a value outside desc.levels
            // throws.
            SkillLevel skl = desc.levels[level];

            List<KeyValuePair<string, FormattedAttributeBase>> attribs = new List<KeyValuePair<string, FormattedAttributeBase>>();

            // Stats are appended in this fixed order, and any stat whose value is zero is skipped,
            // so the list length varies per level.
            AddAttributeIfNonZero(ref attribs, LocaUtil.GetText(59122), skl.manaCost);
            AddAttributeIfNonZero(ref attribs, LocaUtil.GetText(59123), skl.coolDown);
            AddAttributeIfNonZero(ref attribs, LocaUtil.GetText(59124), skl.impactRange);
            AddAttributeIfNonZero(ref attribs, LocaUtil.GetText(59125), skl.maxRange);
            AddAttributeIfNonZero(ref attribs, LocaUtil.GetText(59126), skl.baseDamage);
            AddAttributeIfNonZero(ref attribs, LocaUtil.GetText(59127), skl.damageRatio);
            AddAttributeIfNonZero(ref attribs, LocaUtil.GetText(59128), skl.baseDuration);
            AddAttributeIfNonZero(ref attribs, LocaUtil.GetText(59129), skl.activationChance);

            return attribs;
        }

        public static InfoData GetCurrentSkillInfo(SkillDescription desc, SkillColorScheme colorScheme = SkillColorScheme.blue)
        {
            // The stored level is treated as one-based: level 3 reads index 2. Level 0 is clamped
            // to index 0, so an unlearned skill shows its first level.
            SkillLevel desSkill = desc.levels[Mathf.Max(0, ObjectManagerHub.Instance.SkillManager.Get(desc.GetId()).level - 1)];

            return new InfoData(TypeUtil.GetLocalizedTypeName(desc), GetSkillLevelDescription(desc, desSkill, colorScheme));
        }

        public static InfoData GetNextLevelInfo(SkillDescription desc, SkillColorScheme colorScheme = SkillColorScheme.blue)
        {
            ObjectManagerHub om = ObjectManagerHub.Instance;
            SkillManager skillManager = om.SkillManager;
            int skillId = desc.GetId();
            SkillData data = skillManager.Get(skillId);
            int level = data.level;
            int targetLevel = level;
            SkillLevel desSkill = null;
            // The stored level is itself the index of the next level. With 5 levels, level 4 reads
            // index 4, while level 5 fails the test and yields an empty description.
            if (targetLevel-1 < desc.levels.Length-1)
            {
                desSkill = desc.levels[Mathf.Max(0, targetLevel)];
            }

            return new InfoData(TypeUtil.GetLocalizedTypeName(desc), desSkill != null? GetSkillLevelDescription(desc, desSkill, colorScheme) : string.Empty);
        }

        private static string GetSkillLevelDescription(SkillDescription desc, SkillLevel desSkill, SkillColorScheme colorScheme = SkillColorScheme.blue)
        {
            // Values up to 1 are treated as fractions and shown as a percentage: 0.25 becomes 25.
            // Larger values are shown unchanged.
            bool showChanceAsPercentage = desSkill.activationChance <= 1.0f;
            string descId = desc.idString;

            // Arguments go by position: sixteen label/value entries, then sixteen
            // level-label/color entries. Reordering them would shift every placeholder in the
            // localized template.
            return LocaUtil.GetText(descId, new string[] {
                LocaUtil.GetText(59122), GetUnitString(desSkill.manaCost, false),
                LocaUtil.GetText(59123), GetUnitString(desSkill.coolDown, false),
                LocaUtil.GetText(59124), GetUnitString(desSkill.impactRange, false),
                LocaUtil.GetText(59125), GetUnitString(desSkill.maxRange, false),
                LocaUtil.GetText(59126), GetUnitString(desSkill.baseDamage, false),
                LocaUtil.GetText(59127), TextUtil.FormatFloatWithDigits(desSkill.damageRatio, 2, 100, false),
                LocaUtil.GetText(59128), GetUnitString(desSkill.baseDuration, false),
                LocaUtil.GetText(59129), GetUnitString((showChanceAsPercentage ? 100 : 1) * desSkill.activationChance, showChanceAsPercentage),
                GetLevelLabel(LocaUtil.GetText(59122)), GetSchemeColorCode(LocaUtil.GetText(59122), colorScheme),
                GetLevelLabel(LocaUtil.GetText(59123)), GetSchemeColorCode(LocaUtil.GetText(59123), colorScheme),
                GetLevelLabel(LocaUtil.GetText(59124)), GetSchemeColorCode(LocaUtil.GetText(59124), colorScheme),
                GetLevelLabel(LocaUtil.GetText(59125)), GetSchemeColorCode(LocaUtil.GetText(59125), colorScheme),
                GetLevelLabel(LocaUtil.GetText(59126)), GetSchemeColorCode(LocaUtil.GetText(59126), colorScheme),
                GetLevelLabel(LocaUtil.GetText(59127)), GetSchemeColorCode(LocaUtil.GetText(59127), colorScheme),
                GetLevelLabel(LocaUtil.GetText(59128)), GetSchemeColorCode(LocaUtil.GetText(59128), colorScheme),
                GetLevelLabel(LocaUtil.GetText(59129)), GetSchemeColorCode(LocaUtil.GetText(59129), colorScheme)
            });
        }

        /// <summary>
        /// Percent values go through FormatFloatValue; all other values use FormatFloat with the
        /// fixed arguments 2, 1 and false.
        /// </summary>
        private static string GetUnitString(float value, bool percent = false)
        {
            return (percent) ? TextUtil.FormatFloatValue(value) : TextUtil.FormatFloat(value, 2, 1, false);
        }

        /// <summary>
        /// Only a non-zero value produces an entry, which CreateAttributeEntry adds to the list
        /// passed by ref.
        /// </summary>
        public static void AddAttributeIfNonZero(ref List<KeyValuePair<string, FormattedAttributeBase>> attribs, string name, float value, bool forceAdd = true, bool percent = false)
        {
            if (value != 0)
            {
                var att = AttributeUtil.CreateAttributeEntry(ref attribs, name, value, 2, false, 1, string.Empty, string.Empty, false);
            }
        }

        /// <summary>
        /// Returns the same white "#" string whatever header is passed.
        /// </summary>
        public static string GetLevelLabel(string header)
        {
            return TextUtil.FormatColoredText("#", ColorUtil.WHITE);
        }

        /// <summary>
        /// The returned hex color depends only on colorScheme, not on name.
        /// </summary>
        public static string GetSchemeColorCode(string name, SkillColorScheme colorScheme)
        {
            return ColorUtil.ToHexString((colorScheme == SkillColorScheme.blue) ? ColorUtil.ColorBlue : skillAttributeUpgradedColor);
        }

        #endregion

        #region non-formatted attributes

        public static Build GetCurrentBuild()
        {
            // Returns null when there is no active hero.
            if (ObjectManagerHub.Instance.HeroManager.GetActiveHero() != null)
            {
                // GetActiveHero is called a second time here instead of reusing the result of the
                // check.
                return ObjectManagerHub.Instance.HeroManager.GetActiveHero().GetBuild();
            }
            return null;
        }

        #endregion
    }
}
