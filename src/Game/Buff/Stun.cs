/*
 * Stuns the holder on apply and unstuns on exit, with duration parameters[0].
 */
namespace Game.Buff {

    public class Stun : BaseBuff {
        public Stun(params float[] parameters) : this(ParticleName.characterStun, parameters) {
        }

        /// <summary>
        /// The two-argument form lets a caller choose which prefab is loaded into effectPrefab. The
        /// one-argument form passes the stun particle.
        /// </summary>
        public Stun(string particleName, params float[] parameters) : base() {
            this.duration = parameters[0];
            this.particlesName = ParticleName.characterStun;
            this.effectPrefab = Common.Util.ResourceUtil.Load<UnityEngine.GameObject>(particleName);
        }

        public override void OnApply(Game.Core.CharController c) {
            c.Stun();
        }

        public override void OnExit(Game.Core.CharController c) {
            c.UnStun();
        }
    }
}
