/*
 * Boss wave that starts the next wave each time the group's health falls past one of the listed
 * fractions, and stays enabled until all its enemies are dead.
 */
using Common.Util;

using Game.Core;

namespace Game.NPC {
    public class EnemyBossWave : EnemyWaveBase {
        public float[] waveHealthPercentages;

        private float lastHealthPercentage = 1f;

        protected override void OnDamageTaken(CombatController obj) {
            float healthPercentage = GetGroupHealth();
            float temp = healthPercentage;

            // A threshold fires only when this hit crosses it, going from above to at or below.
            // For example, with thresholds 0.75 and 0.5 and health dropping from 0.8 to 0.45, one
            // call fires two waves.
            foreach (float waveHealthPercentage in waveHealthPercentages) {
                if (healthPercentage <= waveHealthPercentage) 
                {
                    if (lastHealthPercentage > waveHealthPercentage)
                    {
                        TriggerNextWave();
                    }
                }
            }

            lastHealthPercentage = temp;
        }

        protected override void TriggerNextWave() {
            if(onTriggerNextWave != null) {
                Logger.Log("Boss triggering next wave.", LoggerCategory.INGAME);
                onTriggerNextWave(true);
            }
        }

        protected override void DisableWave() {
            enabled = !AllEnemiesDead();
        }
    }
}
