/*
 * Fills an update insert with an arena badge award: a title, a message line carrying earnedAmount
 * + 1, and a counter line, then plays the item-received jingle on the UI sound channel.
 */
using Common.ObjectManager;
using Common.Util;
using UnityEngine;
using Common.UI.Dialogs;
using System;
using Common.UI.Elements;

namespace Common.UI.Dialogs
{
    public class ArenaChestDisplay : UpdateInsert
    {
        public void SetData(Common.EventManagement.ArenaChestEvent e)
        {
            // The second substitution entry is earnedAmount + 1, so an earnedAmount of 2 is shown
            // as "3".
            string badgeString = LocaUtil.GetText("ARENA_CONTROLLER_BADGE_AWARDED_MESSAGE", new string[2] { "~n~0", (e.earnedAmount + 1).ToString() });
            string counterString = LocaUtil.GetText("ARENA_CONTROLLER_BADGE_AWARDED_MESSAGE_COUNTER");
            var lines = new System.Collections.Generic.List<string> { badgeString, counterString };
            SetData(LocaUtil.GetText("ARENA_CONTROLLER_BADGE_AWARDED"), lines, lines.Count);
            ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(Game.Audio.SoundEffectType.UIJingleItemReceived, Vector3.zero, Game.Audio.SoundChannelType.UI);
        }
    }
}
