/*
 * Runs the base trigger behaviour, then shows a full loading screen for the named scene.
 */
using Common.UI;
using UnityEngine;

namespace Game.Gameplay
{
    public class PlayerSceneTrigger : PlayerTrigger
    {
        public string scene;

        public override void ExecuteTrigger()
        {
            base.ExecuteTrigger();
            LoadingScreen.Show(scene, null, LoadingScreen.Mode.Full);
        }
    }
}
