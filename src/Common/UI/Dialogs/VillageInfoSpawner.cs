using System;
using Common.ObjectManager;
using UnityEngine;

namespace Common.UI.Dialogs
{
    /// <summary>
    /// A village building's info-mode marker: in info mode it shows infoPrefab on the HUD over
    /// this object (through the prefab's UIFollowTarget) and tells targetSpawned.
    /// </summary>
    public class VillageInfoSpawner : InfoSpawner
    {
        public GameObject infoPrefab;

        /// <summary>
        /// Told with the spawner and the follow target of each marker it shows.
        /// </summary>
        public event Action<VillageInfoSpawner, UIFollowTarget> targetSpawned;

        /// <summary>
        /// The marker's alpha, kept for markers shown later; set by FadeTo.
        /// </summary>
        private float alpha = 1f;

        protected override void StartActions()
        {
        }

        protected override void SpawnInfo()
        {
            spawnedInstance = NGUITools.AddChild(ObjectManagerHub.Instance.DialogManager.GetHudSlotOne(), infoPrefab);
            UIFollowTarget followTarget = spawnedInstance.GetComponent<UIFollowTarget>();
            followTarget.target = transform;
            FadeTo(alpha, 0f);
            if (targetSpawned != null)
            {
                targetSpawned(this, followTarget);
            }
        }

        protected override void DestroyInfo()
        {
            if (spawnedInstance != null)
            {
                Destroy(spawnedInstance);
            }
        }

        protected override void DestroyActions()
        {
            DestroyInfo();
        }

        /// <summary>
        /// Fades the marker to the alpha over duration seconds.
        /// </summary>
        public void FadeTo(float alpha, float duration)
        {
            this.alpha = alpha;
            if (spawnedInstance != null)
            {
                TweenAlpha tween = UITweener.Begin<TweenAlpha>(spawnedInstance, duration);
                tween.from = tween.value;
                tween.to = alpha;
            }
        }
    }
}
