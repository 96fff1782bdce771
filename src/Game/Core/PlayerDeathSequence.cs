/*
 * Runs the player's death presentation once the component is added. Awake switches on the death
 * color grading, and each LateUpdate closes the side menu and slows game time to a stop. At half a
 * second it shows the death overlay, fades the music and plays a jingle. The death is handed to
 * the hero manager only after five seconds have passed and OnServerAcknowledgedDeath has been
 * called, after which the component destroys itself.
 */
using Common.UI.Dialogs;
using Game.Audio;
using Game.UI.HUDElements;
using UnityEngine;

namespace Game.Core
{
    public class PlayerDeathSequence
        : MonoBehaviour
    {
        bool serverAcknowledged;

        float secondsElapsed;

        void Awake()
        {
            serverAcknowledged = false;
            secondsElapsed = 0f;

            Common.ObjectManager.ObjectManagerHub.Instance.CameraControl.EnableDeathColorGrading(true);
        }

        void LateUpdate()
        {
            // Close side menu (if open).
            SideMenuController.CloseIfOpenStatic();

            // Death slowdown.
            var lastSecondsElapsed = secondsElapsed;
            // Unscaled time keeps this timer running after timeScale reaches zero, so the later
            // steps still fire.
            secondsElapsed += Time.unscaledDeltaTime;

            var displayOverlayAtSeconds = 0.5f;
            var slowDownUntilSeconds = 5f;
            var slowDownFullyUntilSeconds = 0f;
            var slowDownFullyAfterSeconds = 2f;
            // Maps 0–2 s onto a factor that the lerp turns into 1→0; at 1 s the clamp gives 0.5
            // and the resulting timeScale is 0.5.
            var slowDownFactor = Mathf.Clamp01(
                (secondsElapsed - slowDownFullyUntilSeconds) / (slowDownFullyAfterSeconds - slowDownFullyUntilSeconds));
            slowDownFactor = Mathf.Lerp(1f, 0f, slowDownFactor);

            // Once timeScale is zero it is left there; nothing in this component raises it again.
            if (Time.timeScale != 0f)
                Time.timeScale = slowDownFactor;

            // Show death overlay.
            if (secondsElapsed >= displayOverlayAtSeconds
                && lastSecondsElapsed < displayOverlayAtSeconds)
            {
                TextOverlayBase.CreateOverlay(
                    TextOverlayType.Death, Common.Util.LocaUtil.GetText("LOC_DEATH_TITLE"));

                Common.ObjectManager.ObjectManagerHub.Instance.SFXM.FadeOutMusicTracks(
                    SoundEffectType.None, false, 1.5f);

                var audioSource = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(
                    SoundEffectType.UIJingleDied, Vector3.zero, SoundChannelType.UI);
            }

            // Show die dialog.
            if (secondsElapsed >= slowDownUntilSeconds
                && serverAcknowledged)
            {
                Common.Hero.HeroManager heroManager = Common.ObjectManager.ObjectManagerHub.Instance.HeroManager;
                heroManager.HandleHeroDeath(heroManager.GetActiveHero());

                // Removes only this component, which ends the sequence; the GameObject stays.
                Object.Destroy(this);
            }
        }

        public void OnServerAcknowledgedDeath()
        {
            serverAcknowledged = true;
        }
    }
}
