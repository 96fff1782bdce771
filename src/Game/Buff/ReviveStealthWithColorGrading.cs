/*
 * Revive stealth variant that also turns death colour grading on at apply and off at exit. It
 * makes the holder invulnerable: incoming damage is zeroed and hitpoints are refilled to max every
 * tick. OnApply and OnExit replace the ReviveStealth versions instead of calling them, so they
 * repeat the stealth calls themselves.
 */
using UnityEngine;
namespace Game.Buff {
    public class ReviveStealthWithColorGrading : ReviveStealth {

        public ReviveStealthWithColorGrading(params float[] p) : base(p) {
        }
        public override void OnApply(Game.Core.CharController c) {
            c.Stealth(false);
            // Stealth is applied before this check. Without a camera control, only a warning is
            // logged.
            if (Common.ObjectManager.ObjectManagerHub.Instance.CameraControl != null) {
                Common.Util.Logger.Log("ReviveStealthWithColorGrading.OnAttach", Common.Util.LoggerCategory.DEBUG_SELBEDOR);
                Common.ObjectManager.ObjectManagerHub.Instance.CameraControl.EnableDeathColorGrading(false);
            } else {
                Common.Util.Logger.LogWarning("", Common.Util.LoggerCategory.NO_CATEGORY);
            }
        }

        public override void OnExit(Game.Core.CharController c) {
            c.UnStealth(false);
            if (Common.ObjectManager.ObjectManagerHub.Instance.CameraControl != null) {
                Common.Util.Logger.Log("ReviveStealthWithColorGrading.OnDetach", Common.Util.LoggerCategory.DEBUG_SELBEDOR);
                Common.ObjectManager.ObjectManagerHub.Instance.CameraControl.DisableDeathColorGrading(true);
            } else {
                Common.Util.Logger.LogWarning("", Common.Util.LoggerCategory.NO_CATEGORY);
            }
        }

        public override Game.Core.Damage ModifyIncomingDamage(GameObject o, GameObject target, Game.Core.Damage d) {
            // Clearing crit as well means the blocked hit is not reported as a critical.
            d.value = 0;
            d.crit = false;
            return base.ModifyIncomingDamage(o,target,d);
        }

        public override void OnTick(Game.Core.CharController c) {
            base.OnTick(c);
            Game.Core.CombatController cc = c.GetComponent<Game.Core.CombatController>();
            // The refill comes after base.OnTick, so hitpoints are at max at the end of every
            // tick.
            cc.Hitpoints = cc.MaxHitpoints;
        }
    }
}
