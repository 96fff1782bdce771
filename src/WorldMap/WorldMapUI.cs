/*
 * Drives the world map's on-screen controls. It follows the world map camera's state changes to
 * show or hide the footer buttons and open or close the side panel, and it runs a slide-in
 * difficulty panel with its attention badge. Init must be called with the camera before use: it
 * subscribes to the camera's state event and to player progression events, and OnDestroy removes
 * both subscriptions. The back button, the history back action and the difficulty buttons all end
 * in the camera's GoToOverworld or the village loading screen. The viewdifficulties flag decides
 * whether a back action first closes the difficulty panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UIManagement;
using Common.Util;
using Game.Audio;
using Game.UI;
using Common.EventManagement;
using Common;
using Common.ObjectManager;
using Common.UI.Dialogs;
using Common.UI;
using Common.UI.Manager;

namespace WorldMap
{
    public partial class WorldMapUI : MonoBehaviour, IHistory
    {
        private static string helpId = "help.game.learn.15";
        private static string help2Id = "help.game.learn.15.collapsed";

        public UIButton villageBtn;
        public UIButton overworldBtn;

        public UIButton openDifficulty;
        public UIButton closeDifficulty;
        public UILabel difficultyLabel;

        public GameObject inputBlocker;
        public GameObject heroButton;
        public GameObject footerBg;

        public GameObject difficultyBGblocker;
        public GameObjectEnabler heroOverviewButtonEnabler;

        public UISprite difficultyIcon;
        public UISprite backBtnIcon;



        public TweenPosition tweenPosition;
        public TweenPosition tweenDungeonInfoPanel;
        public TweenAlpha tweenAlpha;

        public DifficultyViewModel difficultyViewModel;

        public UIWidget heroOverviewBtnAnimTargtet;
        public InfoBadge difficultyUnlocked;
        public WorldMapUISidePanel sidePanel;
        /// <summary>
        /// True while the difficulty panel is open. OpenDifficulty sets it and CloseActions clears
        /// it. While it is set, the attention badge stays off and OnHistoryBack closes the panel
        /// before anything else.
        /// </summary>
        private bool viewdifficulties = false;

        private WorldMapDungeonNode currentNode;
        private WorldMapArea currentArea;

        private WorldMapCamera worldMapCamera;
        private WorldMapArenaNode currentArenaNode;

        private void Awake()
        {
            // The footer and hero button stay hidden until OnWorldmapStateChange reports the Area
            // or Overworld state.
            GameObjectUtil.SetActive(false, heroButton, footerBg);
            TouchJoystick.PauseByForce();
        }

        public void Init(WorldMapCamera worldMapCam)
        {
            worldMapCamera = worldMapCam;
            worldMapCam.onWorldMapStateChanged += OnWorldmapStateChange;

            difficultyBGblocker.SetActive(false);

            EventDelegate.Add(villageBtn.onClick, OnBackButton);
            EventDelegate.Add(openDifficulty.onClick, OpenDifficulty);
            EventDelegate.Add(closeDifficulty.onClick, CloseDifficulty);

            // OnDestroy removes this listener only when a player exists.
            ObjectManagerHub.Instance.PlayerProgression.Dispatcher.AddListener<PlayerProgressionEvent>(OnPlayerLevelUp);

            int difficulty = DifficultyViewModel.GetGlobalDifficulty();

            UpdateDifficultyLabel(difficulty);
            UpdateDifficultyIcon(difficulty);
            sidePanel.Init();

            // Called with no event so the difficulty badge is correct right away, not only after
            // the first level-up.
            OnPlayerLevelUp(null);
        }

        private void OnDestroy()
        {
            if (ObjectManagerHub.Instance.Player != null)
            {
                ObjectManagerHub.Instance.PlayerProgression.Dispatcher.RemoveListener<PlayerProgressionEvent>(OnPlayerLevelUp);
            }

            if (worldMapCamera != null)
            {
                worldMapCamera.onWorldMapStateChanged -= OnWorldmapStateChange;
            }
        }

        /// <summary>
        /// Public entry for a new difficulty: it refreshes the label, the icon and the side panel's
        /// dungeon view. Init does the first two itself from the global difficulty.
        /// </summary>
        public void DifficultyChanged(int difficulty)
        {
            UpdateDifficultyLabel(difficulty);
            UpdateDifficultyIcon(difficulty);
            sidePanel.UpdateDungeonView();
        }


        private void UpdateDifficultyLabel(int difficulty)
        {
            string difficultyKey = DungeonUtil.GetDifficultyName(difficulty);
            difficultyLabel.text = LocaUtil.Get(difficultyKey);
        }

        private void UpdateDifficultyIcon(int difficulty)
        {
            // The sprite name is built from the number, so difficulty 2 gives
            // "ui.bt_cap_difficulty2". The atlas needs one sprite per difficulty value.
            difficultyIcon.spriteName = "ui.bt_cap_difficulty" + difficulty;
        }

        /// <summary>
        /// Does nothing when no camera instance exists.
        /// </summary>
        void GoToOverworld()
        {
            if (WorldMapCamera.GetInstance() != null)
            {
                WorldMapCamera.GetInstance().GoToOverworld();
            }
        }

        private void OnBackButton()
        {
            // With the side panel open, back returns to the overworld instead of leaving. From the
            // overworld it loads the village scene.
            if (sidePanel.IsOpen)
            {
                if(WorldMapCamera.GetInstance() != null)
                {
                    WorldMapCamera.GetInstance().GoToOverworld();
                }
                return;
            }

            Common.UI.LoadingScreen.Show(ObjectManagerHub.VillageScene, "ui.loading_level", Common.UI.LoadingScreen.Mode.FullAutoHide);
        }

        private void OnWorldmapStateChange(WorldMapState state)
        {
            switch (state)
            {
                case WorldMapState.Area:
                    SetButtonsActive(true);
                    footerBg.SetActive(true);
                    if (!sidePanel.IsOpen)
                    {
                        backBtnIcon.spriteName = "ui.bt_back";
                        // If the preloader dialog is still up, opening waits for its Destroyed
                        // event in OnPreloaderClosed.
                        if (ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.PRELOADER))
                        {
                            ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<DialogEvent>(OnPreloaderClosed);
                        }
                        else
                        {
                            sidePanel.Open();
                        }

                    }
                    break;
                // Both transitions hide the buttons and footer and close an open side panel.
                case WorldMapState.TransitionToArea:
                case WorldMapState.TransitionToOverworld:
                    SetButtonsActive(false);
                    footerBg.SetActive(false);
                    if (sidePanel.IsOpen)
                    {
                        backBtnIcon.spriteName = "ui.bt_close";
                        sidePanel.Close();
                    }
                    break;
                case WorldMapState.Overworld:
                    backBtnIcon.spriteName = "ui.bt_close";
                    SetButtonsActive(true);
                    footerBg.SetActive(false);
                    break;
            }
        }

        private void OnPreloaderClosed(DialogEvent e)
        {
            if (e.EventType == DialogEventType.Destroyed && e.GetDialogType() == DIALOG_TYPE.PRELOADER)
            {
                // Unsubscribes itself, so the panel is set open only once per wait.
                ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(OnPreloaderClosed);
                sidePanel.SetToOpen();
            }
        }

        private void SetButtonsActive(bool active)
        {
            GameObjectUtil.SetActive(active, villageBtn.gameObject, openDifficulty.gameObject, heroButton);
        }

        private void OpenDifficulty()
        {
            viewdifficulties = true;
            // Moves the camera to the overworld before the panel slides in.
            GoToOverworld();

            openDifficulty.gameObject.SetActive(false);

            difficultyBGblocker.gameObject.SetActive(true);
            // The collider is resized after activation so the blocker matches the widget's current
            // size.
            difficultyBGblocker.GetComponent<UIWidget>().ResizeCollider();

            tweenPosition.gameObject.SetActive(true);
            // Removes any OnTweenFinished left pending by an earlier close, so finishing this
            // forward tween does not hide the panel again.
            EventDelegate.Remove(tweenPosition.onFinished, OnTweenFinished);
            tweenPosition.PlayForward();
            tweenAlpha.PlayForward();

            difficultyViewModel.CheckDifficultyUnlocks();


        }

        private void CloseDifficulty()
        {
            // If the shown difficulty is locked, the last unlocked one is selected first, and
            // CloseActions runs as its callback.
            if(!difficultyViewModel.IsUnlockedDifficultySelected())
            {
                difficultyViewModel.SelectLastUnlockedDifficulty(CloseActions);
            }
            else
            {
                CloseActions();
            }

        }

        private void CloseActions()
        {
            difficultyViewModel.StopQueuedUnlockAnimations();

            ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(SoundEffectType.UIButtonExit, Vector3.zero, SoundChannelType.UI, false);

            openDifficulty.gameObject.SetActive(true);

            // OnTweenFinished deactivates the panel and blocker only after the reverse tween ends.
            EventDelegate.Add(tweenPosition.onFinished, OnTweenFinished);
            tweenPosition.PlayReverse();
            tweenAlpha.PlayReverse();
            viewdifficulties = false;
            // The flag is cleared before this call, so the badge may show again.
            OnPlayerLevelUp(null);
        }

        private void OnTweenFinished()
        {
            tweenPosition.gameObject.SetActive(false);
            difficultyBGblocker.gameObject.SetActive(false);
            // Unsubscribes itself so that later forward plays do not hide the panel.
            EventDelegate.Remove(tweenPosition.onFinished, OnTweenFinished);
        }

        /// <summary>
        /// Marks the difficulty button while a harder difficulty than the chosen one is open.
        /// Level-ups call it, and so do Init and the closing of the difficulty panel, with no
        /// event.
        /// </summary>
        private void OnPlayerLevelUp(PlayerProgressionEvent e)
        {
            // For example, a global difficulty of 1 checks whether difficulty 2 is unlocked.
            bool harderOpen = DifficultyViewModel.IsUnlocked(DifficultyViewModel.GetGlobalDifficulty() + 1);
            difficultyUnlocked.SetState(harderOpen && !viewdifficulties ? InfoBadge.State.Attention : InfoBadge.State.None);
        }

        public void Lock(bool locked)
        {
            // Blocks input and disables the side panel's enter button while locked. It sets the
            // button back to Normal otherwise.
            inputBlocker.SetActive(locked);
            UIUtil.SetButtonState(sidePanel.enterDungeonBtn, locked ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal);
        }

        public void OnHistoryBack()
        {
            WorldMapCamera worldMapCamera = WorldMapCamera.GetInstance();

            // An open difficulty panel is closed first. Otherwise the Area state goes to the
            // overworld, Overworld acts as the back button, and transition states do nothing.
            if (viewdifficulties)
            {
                CloseDifficulty();
            }
            else if (worldMapCamera != null)
            {
                switch (worldMapCamera.GetState())
                {
                    case WorldMapState.Area:
                        GoToOverworld();
    
                        break;

                    case WorldMapState.Overworld:
                        OnBackButton();
                        break;
                }
            }
        }
    }
}
