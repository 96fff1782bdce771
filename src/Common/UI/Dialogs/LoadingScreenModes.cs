/*
 * Switches a loading screen between display modes by activating one inspector-assigned group of
 * GameObjects and deactivating the others, then adjusting the background color, the autoHide flag
 * of a LevelLoadComponent on the same object, and the side menu dialog. SetMode is the entry
 * point: it stores the mode that Update, UpdateColors, RefreshAutoHideState and UpdateChat all
 * read, so those helpers act on the last mode set. Awake records the background's authored color
 * so that ordinary modes can restore it. In LoginTutorial mode the screen does not auto-hide, the
 * side menu is hidden, and the splash particles are stepped by hand while time is paused.
 */
using System.Collections.Generic;
using Common.ObjectManager;
using Common.Util;
using UnityEngine;

namespace Common.UI.Dialogs
{
    public class LoadingScreenModes : MonoBehaviour
    {
        public List<GameObject> full;

        public List<GameObject> loadingTextOnly;

        public List<GameObject> invisible;

        public List<GameObject> loadingBarOnly;

        public UISprite bg;

        public Common.UI.Elements.SimpleClippedMeter progressBar;

        public UILabel progressLabel;

        /// <summary>
        /// Captured in Awake and restored by UpdateColors for every mode except Login and
        /// LoginTutorial.
        /// </summary>
        private Color bgStartingColor;

        private LoadingScreen.Mode mode;

        private GameObject tutorialCG;

        /// <summary>
        /// Starts as an empty array rather than null, so the loop in Update never has to null-check
        /// it.
        /// </summary>
        private ParticleSystem[] currentTutorialSplashFx = new ParticleSystem[0];

        private void Awake()
        {
            this.bgStartingColor = this.bg.color;
        }

        private void Update()
        {
            if (this.mode == LoadingScreen.Mode.LoginTutorial)
            {
                // Particle systems advance on scaled time, so at timeScale 0 they would freeze.
                // Simulate with unscaledDeltaTime, children included and restart false, keeps
                // stepping them forward from their current state each frame.
                if (Time.timeScale == 0f)
                {
                    if (this.currentTutorialSplashFx.Length > 0)
                    {
                        foreach (ParticleSystem particleSystem in this.currentTutorialSplashFx)
                        {
                            particleSystem.Simulate(Time.unscaledDeltaTime, true, false);
                        }
                    }
                }
            }
        }

        public void SetMode(LoadingScreen.Mode mode)
        {
            this.mode = mode;
            // Login and LoginTutorial share the bar-only layout with LoadingBarOnly. They differ
            // only in background color, autoHide and the side menu handling that follows the
            // switch.
            switch (mode)
            {
                case LoadingScreen.Mode.Full:
                case LoadingScreen.Mode.FullAutoHide:
                {
                    this.SetupFullStates();
                    break;
                }
                case LoadingScreen.Mode.LoadingTextOnly:
                {
                    this.SetLoadingTextOnlyStates();
                    break;
                }
                case LoadingScreen.Mode.Invisible:
                {
                    List<GameObject> list = this.invisible;
                    List<GameObject>[] array = new List<GameObject>[2];
                    array[0] = this.full;
                    array[1] = this.loadingTextOnly;
                    this.SetActivationStates(list, array);
                    break;
                }
                case LoadingScreen.Mode.LoadingBarOnly:
                case LoadingScreen.Mode.Login:
                case LoadingScreen.Mode.LoginTutorial:
                {
                    this.SetLoadingBarOnlyStates();
                    break;
                }
            }
            // The layout is applied first. The steps after it depend only on the stored mode, so
            // any mode, including one the switch does not handle, still gets its color, autoHide
            // and side menu state.
            this.UpdateColors();
            this.RefreshAutoHideState();
            this.UpdateChat(false);
        }

        private void SetLoadingTextOnlyStates()
        {
            List<GameObject> list = this.loadingTextOnly;
            List<GameObject>[] array = new List<GameObject>[2];
            array[0] = this.full;
            array[1] = this.invisible;
            this.SetActivationStates(list, array);
        }

        /// <summary>
        /// Only the invisible group is turned off here. Objects in full or loadingTextOnly keep
        /// whatever active state an earlier mode gave them.
        /// </summary>
        private void SetLoadingBarOnlyStates()
        {
            List<GameObject> list = this.loadingBarOnly;
            List<GameObject>[] array = new List<GameObject>[1];
            array[0] = this.invisible;
            this.SetActivationStates(list, array);
        }

        private void SetupFullStates()
        {
            List<GameObject> list = this.full;
            List<GameObject>[] array = new List<GameObject>[2];
            array[0] = this.invisible;
            array[1] = this.loadingTextOnly;
            this.SetActivationStates(list, array);
        }

        private void UpdateColors()
        {
            switch (this.mode)
            {
                case LoadingScreen.Mode.Login:
                {
                    this.bg.color = Color.black;
                    break;
                }
                case LoadingScreen.Mode.LoginTutorial:
                {
                    // Alpha 0 makes the background fully transparent, unlike Login's opaque black.
                    this.bg.color = new Color(0f, 0f, 0f, 0f);
                    break;
                }
                default:
                {
                    this.bg.color = this.bgStartingColor;
                    break;
                }
            }
        }

        /// <summary>
        /// Deactivation runs before activation. An object listed both in toActivate and in a
        /// deactivated group is switched off and then back on, so it ends up active.
        /// </summary>
        private void SetActivationStates(List<GameObject> toActivate, params List<GameObject>[] toDeactivate)
        {
            foreach (List<GameObject> list in toDeactivate)
            {
                GameObjectUtil.SetActive(false, list.ToArray());
            }
            GameObjectUtil.SetActive(true, toActivate.ToArray());
        }

        private void Start()
        {
            // Applies autoHide from the mode stored at Start time. If SetMode has not run yet,
            // mode still holds the enum's default value.
            this.RefreshAutoHideState();
            ObjectManagerHub.Instance.SFXM.FadeOutMusicTracks(Game.Audio.SoundEffectType.WorldMap, true, 1.5f);
        }

        public void RefreshAutoHideState()
        {
            LevelLoadComponent component = base.GetComponent<LevelLoadComponent>();
            if (component != null)
            {
                // autoHide is false only in LoginTutorial. Every other mode lets the load
                // component hide the screen.
                component.autoHide = (this.mode != LoadingScreen.Mode.LoginTutorial);
            }
        }

        private void OnDestroy()
        {
            if (this.tutorialCG != null)
            {
                Object.Destroy(this.tutorialCG);
            }
            // Passing true re-shows the side menu if the screen is destroyed in LoginTutorial,
            // undoing the false that SetMode passed.
            this.UpdateChat(true);
        }

        private void UpdateChat(bool active)
        {
            if (this.mode == LoadingScreen.Mode.LoginTutorial)
            {
                ObjectManagerHub.Instance.DialogManager.SetDialogActive(DIALOG_TYPE.SIDE_MENU_DIALOG, active);
            }
        }
    }
}
