using Common.EventManagement;
using Common.Hero;
using Common.UI.Elements;
using System.Collections.Generic;
using UnityEngine;

namespace Common.UI.Dialogs
{
    /// <summary>
    /// Row view for the highscore list; each row GameObject is filled with the entry at the row's
    /// index.
    /// </summary>
    public class HighscoreScrollView : WrapperScrollView
    {
        /// <summary>
        /// Keeps track of all HighscoreEntries.
        /// </summary>
        private List<HighscoreEntry> _entries = new List<HighscoreEntry>();

        /// <summary>
        /// Cache for HighscoreEntryDisplays in GameObjects of the view.
        /// </summary>
        private Dictionary<GameObject, HighscoreEntryDisplay> _genericLootCache = new Dictionary<GameObject, HighscoreEntryDisplay>();

        /// <summary>
        /// Sets the UI information for this view.
        /// </summary>
        /// <param name="entries">List of highscore entries.</param>
        public void Set(List<HighscoreEntry> entries)
        {
            // The list is kept by reference, not copied, and the view is resized to its count.
            this._entries = entries;
            SetupSize(entries.Count);
        }

        protected override void ProcessSelectedUIElement(SelectedUIEvent e)
        {
        }

        protected override void ConfigureGameObject(GameObject go, int index, int realIndex, SelectedUIElement[] cachedElements)
        {
            // Indices outside the list pass null to the display instead of reading past the list.
            if(_entries.Count > index && index >= 0)
                GetCachedGenericLoot(go).Set(_entries[index]);
            else GetCachedGenericLoot(go).Set(null);
        }

        /// <summary>
        /// Tries to get the HighscoreEntryDisplay in the passed GameObject, caches it.
        /// </summary>
        /// <param name="go">GameObject.</param>
        /// <returns>HighscoreEntryDisplay in go or null.</returns>
        private HighscoreEntryDisplay GetCachedGenericLoot(GameObject go)
        {
            HighscoreEntryDisplay entryDisplay = null;
            if(!_genericLootCache.TryGetValue(go, out entryDisplay))
            {
                // Takes the first display found, inactive children included; throws if the row
                // holds none, so every row must contain one.
                entryDisplay = go.GetComponentsInChildren<HighscoreEntryDisplay>(true)[0];
                // Cached per GameObject so the child search runs only on a row's first use.
                _genericLootCache[go] = entryDisplay;
            }
            return entryDisplay;
        }
    }
}
