/*
 * Passive that, on a successful roll against rate, multiplies incoming damage by damageReduction,
 * so 0.5 turns 100 into 50. Its parameters are duration, reduction and rate.
 */
using UnityEngine;

namespace Game.Buff {
    public class Toughness : Passive {
        private float damageReduction;
        private float rate;
        public Toughness(params float[] p) : base(BuffID.toughness) {
            this.duration = p[0];
            this.damageReduction = p[1];
            this.rate = p[2];
            particlesName = ParticleName.characterIsTough;
        }
        /// <summary>
        /// Left empty, so the passive does no per-tick work.
        /// </summary>
        public override void UpdatePassive(Game.Core.CharController c) {
            
        }
        public override void OnApply(Game.Core.CharController c) {
            base.OnApply(c);
            // The visual effect is switched on at apply.
            this.ActivateEffect(true);
        }

        public override Game.Core.Damage ModifyIncomingDamage(GameObject o, GameObject target, Game.Core.Damage d) {
			if (Common.Util.RandomUtil.Chance(rate)) {
				d.value *= damageReduction;
			}
            return d;
        }
    }
}
