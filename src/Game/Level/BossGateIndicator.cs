using UnityEngine;
using Common.Util;


namespace Game.Level
{
    public class BossGateIndicator : WingIndicator
    {
        public GameObject[] bossKilledEffects;

        /// <summary>
        /// wingIndex must be set before the banner toggle, because banner applicability reads it.
        /// </summary>
        void Awake()
        {     
            if (Common.ObjectManager.OM.Instance != null)
            {
                if (Common.ObjectManager.OM.Instance.currentActivity.dungeonInstance != null)
                {
                    wingIndex = Common.ObjectManager.OM.Instance.currentActivity.dungeonInstance.GetNextArenaWing();
                }
            }
            ToggleQuestBanner();
        }
        
        // Use this for initialization
        void Start()
        {
            // Effects are made active when the unlock query returns false.
            SetUnlocked(!IsCurrentBossWingUnlocked());
        }

        bool IsCurrentBossWingUnlocked()
        {
            // Returns false when no dungeon instance exists.
            if (Common.ObjectManager.OM.Instance.currentActivity.dungeonInstance != null)
            {
                return Common.ObjectManager.OM.Instance.currentActivity.dungeonInstance.IsArenaWingUnlocked();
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
            // Needs a current dungeon instance.
            return questInstance.IsApplicable(Common.ObjectManager.OM.Instance.currentActivity.dungeonInstance.GetBossKey(), wingIndex);
        }
    }
}
