/*
 * Damage-over-time buff that sets the poison particle name and the POISON damage type.
 */
namespace Game.Buff {
    public class Poison : DamageOverTime {
        public Poison(params float[] dmgValues) : base(BuffName.poison, BuffID.poison, dmgValues) {
            particlesName = ParticleName.characterPoison;            
            damageType = Core.DamageType.POISON;
        }
    }
}
