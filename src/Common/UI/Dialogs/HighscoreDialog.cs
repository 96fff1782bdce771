/*
 * Defines a callback that receives four lists at once: global and friend highscores, plus top
 * heroes for each.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.UI;
using Common.Util;
using Common.Hero;

namespace Common.UI.Dialogs
{
    public delegate void HighscoreLoaderDelegate(List<HighscoreEntry> globalHighscores, List<HighscoreEntry> friendHighscores, List<HeroData> topHeroes, List<HeroData> friendsTopHeroes);
}
