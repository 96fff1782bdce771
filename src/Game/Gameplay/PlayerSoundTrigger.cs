/*
 * Runs the base trigger behaviour, then plays the configured sound triggers at their positions.
 */
using Common.UI;
using Game.Audio;
using UnityEngine;

namespace Game.Gameplay
{
    public class PlayerSoundTrigger : PlayerTrigger
    {
        public SoundTriggers soundTriggers;

        public override void ExecuteTrigger()
        {
            base.ExecuteTrigger();
            soundTriggers.PlaySoundsInPosition();
        }
    }
}
