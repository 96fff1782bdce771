/*
 * Drives the world-map detail panel for one dungeon or arena entry. InitViewModel reads the
 * entry's data from a sibling component, sets the header and info texts, binds the enter button to
 * one of three actions, and shows either the normal or the coming-soon objects. For non-arena
 * entries, ProcessDungeonInfo loads the blueprint's difficulty levels once, clamps the selected
 * index and sends the matching level and a shared dungeon instance to the difficulty display. Each
 * page change reruns that step. Entering first checks the unlock state and shows a popup with the
 * reason when entry is refused.
 */
using System.Collections.Generic;
using UnityEngine;

using Common.Dungeon;
using Common.EventManagement;
using Common.ObjectManager;
using Common.UI;
using Common.UI.Elements;
using Common.UI.Manager;
using Common.Util;
using Game.Arena;
using Game.Util;
using UIManagement;


using Debug = UnityEngine.Debug;
using System;

namespace WorldMap.UI
{
    public class WorldMapDungeonViewModel : ViewModel, IHistory
    {
        private enum State
		{
			Normal,
			ComingSoon
		}

        public UIButton backButton;
        public UIButton enterButton;
        public UILabel headerLabel;
        public DifficultyInfoRef difficultyInfoRef;

        public PageNavWithNamedEntries pageNav;

        public UILabel info;

        private WorldMapDungeonData dungeonData;
        /// <summary>
        /// Null until the first ProcessDungeonInfo call copies the blueprint's levels; the page
        /// index and currentDifficultyLevel both index into it.
        /// </summary>
        private DungeonDifficultyLevel[] difficultyLevels;
		private int currentDifficultyLevel = 0;

        public List<GameObject> normalState;
        public List<GameObject> comingSoonState;
        
        /// <summary>
        /// Created on the first non-arena ProcessDungeonInfo call and reused after that, so every
        /// page change reconfigures the same instance.
        /// </summary>
        private DungeonInstance dungeonInstance;

        public override void InitViewModel()
        {
            // Registered before the null-data check, so the listener always exists when OnDestroy
            // removes it.
            pageNav.Dispatcher.AddListener<PageNavEvent>(OnPageChanged);

            dungeonData = GetComponent<WorldMapDungeonDataRef>().GetData();

            // Without data the panel stays unbound: no button delegates, texts or state objects
            // are set.
            if(dungeonData == null)
                return;

            EventUtil.AddDelegate(backButton.onClick, this, "GoBack");
            // A negative dungeonId marks an entry without a dungeon blueprint; its title comes
            // from dungeonIdString and its info text is the coming-soon text. An arena's id is no
            // dungeon's: its title and info come from its name.
            headerLabel.text = dungeonData.dungeonId > -1 && !dungeonData.isArena ? DungeonUtil.GetTitleKey(dungeonData.dungeonId) : LocaUtil.GetText(dungeonData.dungeonIdString);
            info.text = dungeonData.dungeonId > -1 && !dungeonData.isArena ? DungeonUtil.GetInfoKey(dungeonData.dungeonId) : LocaUtil.GetText(dungeonData.isArena ? dungeonData.dungeonIdString + "_desc" : "DUNGEON_COMING_SOON");
            if(dungeonData.isArena)
                EventUtil.AddDelegate(enterButton.onClick, this, "EnterArena");
            else if(dungeonData.dungeonId >= 0 && dungeonData.triggerSceneName.Equals(string.Empty))
                EventUtil.AddDelegate(enterButton.onClick, this, "EnterDungeon");
            else
                EventUtil.AddDelegate(enterButton.onClick, this, "TriggerScene");

            // Exactly one of the two object groups is active, chosen by the coming-soon flag.
            GameObjectUtil.SetActive(dungeonData.comingSoon == false, normalState.ToArray());
            GameObjectUtil.SetActive(dungeonData.comingSoon, comingSoonState.ToArray());

			if(!dungeonData.comingSoon)
			{
				// A stored selection can be higher than this dungeon's last level;
				// ProcessDungeonInfo clamps it.
				if(PlayerPrefsUtil.HasKey("LastSelectedDifficulty"))
					currentDifficultyLevel = PlayerPrefsUtil.GetInt("LastSelectedDifficulty");

				ProcessDungeonInfo();
				// Must run after ProcessDungeonInfo, which fills difficultyLevels for non-arena
				// entries; an arena has no difficulty pages.
				if(!dungeonData.isArena)
					UpdatePageEntries();
			}
        }

        private void OnPageChanged(PageNavEvent e)
        {
            // The page index serves directly as the difficulty index, because UpdatePageEntries
            // builds one page per level in blueprint order.
            currentDifficultyLevel = e.Index;
            ObjectManagerHub.Instance.DungeonManager.WorldMapDifficultyClick(currentDifficultyLevel);

            ProcessDungeonInfo();
        }

        private void UpdatePageEntries()
        {
            List<string> newEntries = new List<string>();
            foreach (DungeonDifficultyLevel ddl in difficultyLevels)
                newEntries.Add(DungeonUtil.GetDifficultyShortNameKey(ddl.id));

            pageNav.Entries = newEntries;
            pageNav.CurrentPage = currentDifficultyLevel;
        }

		private void ProcessDungeonInfo()
		{
			if(!dungeonData.isArena)
			{
                var dungeonBlueprint = (DungeonBlueprint)ObjectManagerHub.Instance.Static.DungeonFactory.GetBlueprint(dungeonData.dungeonId);
                if(difficultyLevels == null)
                    difficultyLevels = dungeonBlueprint.difficultyLevels;

                // Keeps the index within the levels: with three levels, a stored 5 becomes Min(5,
                // 2) = 2, and -1 becomes 0.
                currentDifficultyLevel = Mathf.Max(0, Mathf.Min(currentDifficultyLevel, difficultyLevels.Length - 1));
                
                if(dungeonInstance == null)
                    dungeonInstance = (DungeonInstance)ObjectManagerHub.Instance.Static.DungeonFactory.GetInstance(dungeonBlueprint.id);

                // The selected difficulty is set on the shared instance before its dynamic
                // difficulty, and the instance then goes to the display.
                dungeonInstance.SetDifficulty(currentDifficultyLevel);
                dungeonInstance.SetDynamicDifficulty();

                difficultyInfoRef.SetData(dungeonData.dungeonId, difficultyLevels[currentDifficultyLevel], dungeonInstance);
            }
        }

        public void TriggerScene()
        {
            LoadingScreen.Show(dungeonData.triggerSceneName, null, LoadingScreen.Mode.Full);
        }

        public void EnterDungeon()
        {
            if(IsAllowedToEnterDungeon())
            {
                // Hiding the button keeps a second press from starting another entry.
                enterButton.gameObject.SetActive(false);

                // The dungeon manager enters the dungeon of the chosen difficulty's map and starts
                // it at that difficulty.
                ObjectManagerHub.Instance.DungeonManager.TryEnterDungeon(difficultyLevels[currentDifficultyLevel].id, dungeonData.dungeonId);
            }
        }

        public void EnterArena()
        {
            enterButton.gameObject.SetActive(false);
            WorldMapArenaNode pArenaNode = FindObjectOfType<WorldMapArenaArea>().GetArena(dungeonData.dungeonId);
            pArenaNode.Enter();
        }

        /// <summary>
        /// Returns true only when the dungeon is unlocked or unlockable and the chosen difficulty
        /// is unlocked; each refusal shows a popup with the reason.
        /// </summary>
        private bool IsAllowedToEnterDungeon()
        {
            if(!dungeonData.IsUnlocked() && !dungeonData.IsDungeonUnlockable())
			{
                // The dungeon itself is closed: a locked difficulty shows the sealed text, and an
                // unlocked one shows the boss-locked text.
                if(!ObjectManagerHub.Instance.DungeonManager.IsUnlockedDifficulty(dungeonData.dungeonId, difficultyLevels[currentDifficultyLevel]))
                    PopUpUtil.ShowPopUp("DUNGEON_NOT_ACCESSIBLE_TITLE", "DUNGEONS_UNABLE_TO_ENTER_SEALED_DESC", null);
                else
                    PopUpUtil.ShowPopUp("DUNGEON_NOT_ACCESSIBLE_TITLE", "DUNGEONS_UNABLE_TO_ENTER_BOSS_LOCKED_DESC", null);

                return false;
            }
            
            if(!ObjectManagerHub.Instance.DungeonManager.IsUnlockedDifficulty(dungeonData.dungeonId, difficultyLevels[currentDifficultyLevel]))
            {
            	// A score at or above the threshold leaves only the boss lock; for example,
            	// unlockScore 300 with a total of 250 shows the difficulty-locked text.
            	if(ObjectManagerHub.Instance.DungeonManager.GetTotalHighest1StarScore() >= difficultyLevels[currentDifficultyLevel].unlockScore)
                    PopUpUtil.ShowPopUp("DUNGEON_NOT_ACCESSIBLE_TITLE", "DUNGEONS_UNABLE_TO_ENTER_BOSS_LOCKED_DESC", null);
            	else
            		PopUpUtil.ShowPopUp("DUNGEON_NOT_ACCESSIBLE_TITLE", "DUNGEONS_UNABLE_TO_ENTER_DIFFICULTY_LOCKED_DESC", null);

                return false;
            }

            return true;
        }

        public void GoBack()
        {
            // Going back is ignored while the camera is moving to an area.
            if(WorldMapCamera.GetInstance().GetState() != WorldMapState.TransitionToArea)
                WorldMapCamera.GetInstance().GoToOverworld();
        }

        private void OnDestroy()
        {
            pageNav.Dispatcher.RemoveListener<PageNavEvent>(OnPageChanged);
        }

        public void OnHistoryBack()
        {
            GoBack();
            this.AddHistory("");
        }
    }
}
