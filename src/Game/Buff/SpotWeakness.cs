/*
 * Passive that, on a critical hit and a roll against rate, applies markedForDeath to the target.
 * The attack's damage is always returned unchanged.
 */
using UnityEngine;

namespace Game.Buff {
    public class SpotWeakness : Passive {
        private float rate;
        private float duration;
        private float dmgValue;
        private float dmgRatio;
        public SpotWeakness(params float[] p) : base(BuffID.spotWeakness) {
            base.duration = p[0];
            // This duration hides the base field. base.duration is the passive's own lifetime, and
            // this one is the mark's duration.
            this.duration = p[1];
            this.dmgValue = p[2];
            this.dmgRatio = p[3];
            this.rate = p[4];
            particlesName = ParticleName.characterIsMarkedLittle;
        }

        public override Game.Core.Damage OnDealDamage(GameObject o, GameObject target, Game.Core.Damage d) {
			if(d.crit && Common.Util.RandomUtil.Chance(rate)) {
				this.ActivateEffect(true);
				Game.Core.CharController cc = target.GetComponent<Game.Core.CharController>();
				// A target with no CharController gets no mark, but the effect has already been
				// activated.
				if(cc == null) return d;
				BuffController bc = cc.GetBuffController();
				string bName = BuffName.markedForDeath;
				float[] val = new float[2];
				// The mark receives the attacker's physical damage, computed from dmgValue and
				// dmgRatio, then the mark duration.
				val[0] = Game.Skill.Skill.CalculateDamage(o,dmgValue,dmgRatio,Game.Core.DamageType.PHYSICAL).value;
				val[1] = this.duration;
				bc.AddBuff(bName, val);
			}
			return d;
		}
    }
}
