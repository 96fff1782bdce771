using Common.UI.Dialogs;
using UnityEngine;

namespace Village
{
    /// <summary>
    /// Fades the village's info-mode markers: out around the one building the tutorial points
    /// at, and back in.
    /// </summary>
    public class InfoModeTween : MonoBehaviour
    {
        public float duration = 0.5f;

        /// <summary>
        /// Fades out every marker but the focus's; a null focus fades out them all.
        /// </summary>
        public void FadeOut(VillageInfoSpawner focus)
        {
            foreach (VillageInfoSpawner spawner in FindObjectsOfType<VillageInfoSpawner>())
            {
                spawner.FadeTo(spawner == focus ? 1f : 0f, duration);
            }
        }

        public void FadeIn()
        {
            foreach (VillageInfoSpawner spawner in FindObjectsOfType<VillageInfoSpawner>())
            {
                spawner.FadeTo(1f, duration);
            }
        }
    }
}
