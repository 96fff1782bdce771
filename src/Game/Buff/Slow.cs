/*
 * Slows movement by multiplying speed by 0.8 on apply and by 1/0.8 on exit, for example 5 to 4 and
 * back to 5.
 */
namespace Game.Buff {
    public class Slow : BaseBuff {
        private float slowAmount = 0.8f;
        public Slow(params float[] parameters) : base() {
            this.duration = parameters[0];
            particlesName = ParticleName.characterSlow;
        }
        public override void OnApply(Game.Core.CharController c) {
            c.ModifyMovementSpeed(slowAmount);
        }

        public override void OnExit(Game.Core.CharController c) {
            c.ModifyMovementSpeed(1.0f/slowAmount);
        }
    }
}
