/*
 * Shows a level-up panel for a hero. The old attributes from the event are merged into formatted
 * entries, and the new level heads the list in gold. Each merged attribute follows in orange. The
 * list goes to the base SetData with a localized title, and a level-up jingle plays on the UI
 * channel.
 */
using Common.ObjectManager;
using Common.UI.Elements;
using Common.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Common.UI.Dialogs
{
    public class HeroLevelDisplay : UpdateInsert
    {
        /// <summary>
        /// Static colours shared by every instance: gold for the level line and orange for each
        /// attribute line.
        /// </summary>
        private static Color LevelUpTitle_color = ColorUtil.FromRgb(255, 209, 0);
        private static Color LevelUpAttributes_color = ColorUtil.FromRgb(237, 171, 48);

        /**
         * Setting data
         */
        public void SetData(EventManagement.HeroLevelChangedEvent e)
        {
            // Process the parameters
            var processedParameters = AttributeUtil.MergeItemEffectAttributes(e.oldAttributes.ToArray(), true, false);

            // Title
            var title = new List<string>(processedParameters.Count);
            // The level comes from the event's new level, not from the attribute list.
            var heroLevel = e.GetNewLevel();
            title.Add(Util.TextUtil.FormatColoredText(LocaUtil.GetText("LEVEL_UP_ATTRIBUTE_NEW_LEVEL", new string[2] { "~n~0", TextUtil.FormatInteger(heroLevel) }), LevelUpTitle_color));

            // Increases
            foreach (KeyValuePair<string, FormattedAttributeBase> kvp in processedParameters)
            {
                // One coloured line is added per merged attribute, in the dictionary's enumeration
                // order.
                title.Add(TextUtil.FormatColoredText(kvp.Value.GetFormattedValue(), LevelUpAttributes_color));
            }

            // The count passed is the number of attributes, one fewer than the entries in title,
            // because title also holds the level line.
            SetData(LocaUtil.GetText("LEVEL_UP_ATTRIBUTE_LEVEL_UP_TITLE"),
                title,
                processedParameters.Count);

            // Play jingle
            ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(Game.Audio.SoundEffectType.UIJingleLevelUp, Vector3.zero, Game.Audio.SoundChannelType.UI);
        }
    }
}
