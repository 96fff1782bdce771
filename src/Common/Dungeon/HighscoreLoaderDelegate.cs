/*
 * Delegate signature that receives the global and friend highscore lists together in a single
 * call.
 */
using System.Collections.Generic;

namespace Common.Dungeon
{
	public delegate void HighscoreLoaderDelegate(List<HighscoreEntry> globalHighscores, List<HighscoreEntry> friendHighscores);
}
