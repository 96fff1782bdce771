/*
 * Starts a music track through the shared SfxManager, either in Start or later through
 * ActivateMusic, and fades music out when the object is destroyed. Start can delay the first
 * ActivateMusic call with Invoker. If the preloader dialog is still open when ActivateMusic runs,
 * it subscribes to dialog events and returns, and OnDialogDestroyed retries once the preloader is
 * destroyed. OnDestroy removes both pending paths, the dialog listener and the delayed invoke, so
 * a destroyed object cannot start music later.
 */
using UnityEngine;
using Game.Util;
using Common;

namespace Game.Audio
{
    /// <summary>
    /// Starts and (optionally) stops a music track
    /// </summary>
    public class BackgroundMusic : MonoBehaviour
    {
        public SoundEffectType soundEffectType;
        public float delay;
        public float fadeInSecs;
        public float fadeOutSecs = 1;
        public bool autoStopOnDestroy = true;
        public bool autostart = true;

        public int loopSamplesOffset;
        /// <summary>
        /// Shared by every instance and passed unchanged to StartMusicTrack.
        /// </summary>
        private static double excludeLeftoverSecondsAfterEnd = 0.01;
        private static bool queueTrack = true;

        void Start()
        {
            if (autostart)
            {
                Common.ObjectManager.ObjectManagerHub.Instance.SFXM.FadeOutMusicTracks(soundEffectType, true, 1.5f);
                // A delay of zero or less starts the track at once; for example, a delay of 2
                // starts it two seconds later through Invoker.
                if (delay <= 0)
                {
                    ActivateMusic();
                }
                else
                {
                    Invoker.Invoke(ActivateMusic, delay);
                }
            }
        }

        void OnDialogDestroyed( Common.EventManagement.DialogEvent e ) {
            if (e.EventType == Common.EventManagement.DialogEventType.Destroyed) {
                if ( e.GetDialogType() == DIALOG_TYPE.PRELOADER ) {
                    // The listener is removed before ActivateMusic runs, so later dialogs do not
                    // trigger it again; ActivateMusic subscribes again only if a preloader is
                    // still open.
                    Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<Common.EventManagement.DialogEvent>( OnDialogDestroyed );
                    ActivateMusic();
                }
            }
        }

        public void ActivateMusic()
        {
            //the game does not show up on splash screens anymore
            //so hacking this in
            if (Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.PRELOADER))
            {
                Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<Common.EventManagement.DialogEvent>( OnDialogDestroyed );
                return;
            }

            Common.ObjectManager.ObjectManagerHub.Instance.SFXM.FadeOutMusicTracks(soundEffectType, true, 1.5f);
            if(soundEffectType != SoundEffectType.None)
            {
                float volume = 1f;
                Common.ObjectManager.ObjectManagerHub.Instance.SFXM.StartMusicTrack(soundEffectType, fadeInSecs, volume, queueTrack, loopSamplesOffset, excludeLeftoverSecondsAfterEnd);
            }
        }

        void OnDestroy()
        {
            Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<Common.EventManagement.DialogEvent>( OnDialogDestroyed );
            // Cancels a delay still pending from Start, so music does not begin after this object
            // is gone.
            Invoker.CancelInvoke(ActivateMusic);
            if (autoStopOnDestroy)
            {
                Common.ObjectManager.ObjectManagerHub.Instance.SFXM.FadeOutMusicTracks(SoundEffectType.MusicWorldMap, true, 1.5f);
            }
        }

    }
}
