/*
 * Tracks a boss's hitpoints every update and moves it to phase 2 when health drops across
 * phase2Threshold, a fraction of maximum.
 */
using Game.Core;
using Common.Util;

namespace Game.AI
{
    public class BossAI : Orc
    {
        public int phase = 1;
        public float phase2Threshold;

        protected float lastHitpoints;

        protected override void Start()
        {
            base.Start();
            lastHitpoints = cachedCombatController.Hitpoints;
            SetPhaseThresholds();
        }

        protected virtual void SetPhaseThresholds()
        {
            phase2Threshold = 0.6f;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Triggers only on a downward crossing. Example: threshold 0.6 and max 100, going from
            // 65 to 58 starts phase 2, while later hits from 58 downward do not.
            if (lastHitpoints / cachedCombatController.MaxHitpoints > phase2Threshold)
            {
                if (cachedCombatController.Hitpoints / cachedCombatController.MaxHitpoints <= phase2Threshold)
                {
                    phase = 2;
                    StartPhase2();
                }
            }

            // Saved after the check so the next update compares against this update's value.
            lastHitpoints = cachedCombatController.Hitpoints;
        }

        protected virtual void StartPhase2()
        {
            Logger.Log("Starting Base Phase 2", LoggerCategory.AI);
        }
    }
}
