/*
 * Marks the gate to a dungeon's boss wing. It stores the next arena wing index for quest-banner
 * matching and toggles its boss-killed effects from the wing's unlock state.
 */
using UnityEngine;
using Common.Util;


namespace Game.Level
{
    public class BossGateIndicator : WingIndicator
    {
        public GameObject[] bossKilledEffects;

        void Awake()
        {     
            if (Common.ObjectManager.ObjectManagerHub.Instance != null)
            {
                if (Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon != null)
                {
                    // wingIndex is assigned before ToggleQuestBanner runs; it keeps its earlier
                    // value if the hub or dungeon is absent.
                    wingIndex = Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.GetNextArenaWing();
                }
            }
            ToggleQuestBanner();
        }
        
        // Use this for initialization
        void Start()
        {
            // With no dungeon the check yields false, so every effect is switched on.
            SetUnlocked(!IsCurrentBossWingUnlocked());
        }

        bool IsCurrentBossWingUnlocked()
        {
            if (Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon != null)
            {
                return Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.IsArenaWingUnlocked();
            }
            return false;
        }

        private void SetUnlocked(bool unlocked)
        {
            foreach (GameObject effect in bossKilledEffects)
            {
                effect.SetActive(unlocked);
            }
        }

        protected override bool IsMetaDataApplicable(Common.Quest.QuestInstance questInstance)
        {
            // Assumes the hub and the current dungeon exist.
            return questInstance.IsInBossWing(Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.GetBossKey(), wingIndex);
        }
    }
}
