/*
 * Stealth buff used on revive. It stealths on apply, unstealths on exit and lasts p[0]. For a
 * player that has not spawned yet, the timer is held.
 */
using UnityEngine;
using Game.Core;
namespace Game.Buff {
    public class ReviveStealth : BaseBuff {

        public ReviveStealth(params float[] p) {
            duration = p[0];
        }
        public override void OnApply(Game.Core.CharController c) {
            c.Stealth(false);
        }

        public override void OnExit(Game.Core.CharController c) {
            c.UnStealth(false);
        }

        public override void OnTick(Game.Core.CharController c) {

            // Only PlayerController holders are held back. Other controllers count down normally.
            if(c is PlayerController) {
                // while the player prefab is not spawned yet, do not decrease the timer
                if(!((PlayerController)c).Spawned) {
					// This runs before base.OnTick in the same frame.
					duration += Time.deltaTime;
                }
            }

            base.OnTick(c);
        }
    }
}
