/*
 * Moving area-damage buff that, on apply, adds a phase-shift material effect to the character's
 * material modifier and parents a visual effect under the character. Over the first curveTime
 * seconds the visual grows from 0.001 to the original radius, and base ticking is held back until
 * that ramp ends. OnExit marks the material effect finished and destroys the visual. OnEnter plays
 * the manual sounds, disables skill use and slows movement.
 */
using UnityEngine;

namespace Game.Buff {

    public class PhaseShift : MovingAEDamageBase {

        private Game.FX.CharacterMaterialModifierEffectPhaseShift phaseShiftMatMod;
        private UnityEngine.GameObject cAEffect;
        private UnityEngine.GameObject cAEffectInstanceContainer;
        private UnityEngine.Transform cAEffectInstance;
        private float startTime;
        private float endRadius;
        private float curveTime = 1.2f;

        public PhaseShift(params float[] dmgValues) : base(dmgValues) {
            cAEffect = Common.Util.ResourceUtil.Load<GameObject>("Buffs/Effects/PhaseShift");
        }

        public override void OnApply(Game.Core.CharController c) {
            base.OnApply(c);
            var matMod = c.GetComponent<Game.Core.CombatController>().MaterialModifier;
            phaseShiftMatMod = new Game.FX.CharacterMaterialModifierEffectPhaseShift();
            matMod.AddEffect(phaseShiftMatMod);
            cAEffectInstanceContainer = GameObject.Instantiate(cAEffect) as GameObject;
            cAEffectInstance = cAEffectInstanceContainer.transform;
            cAEffectInstance.parent = c.transform;
            Common.Util.GameObjectUtil.InitializeObject(cAEffectInstance);
            cAEffectInstance.localScale = Vector3.one * 0.001f;
            startTime = Time.time;
            // endRadius keeps the unscaled radius for the visual, and the base then gets a radius
            // scaled by the character: radius 4 at scale 1.5 becomes 6. The visual reaches local
            // scale 4, and as a child of the character it inherits the same 1.5 scale.
            endRadius = aoeRadius;
            aoeRadius *= c.transform.localScale.x;
        }

        public override void OnTick(Game.Core.CharController c) {
            // Base ticking starts only after curveTime (1.2 s) has passed since OnApply.
            if (Time.time > startTime + curveTime)
                base.OnTick(c);

            // Halfway through the ramp (0.6 s), curveT is 0.5 and the scale sits midway between
            // 0.001 and endRadius. After the ramp it stays clamped at 1.
            float curveT = Mathf.Clamp01((Time.time - startTime) / curveTime);
            cAEffectInstance.localScale = Vector3.one * Mathf.Lerp(0.001f, endRadius, curveT);
        }

        public override void OnExit(Game.Core.CharController c) {
            base.OnExit(c);
            phaseShiftMatMod.isFinished = true;
            GameObject.Destroy(cAEffectInstanceContainer);
        }

        protected override void OnEnter(Game.Core.CharController c) {
            if (soundTriggers != null) {
                soundTriggers.PlayManualSounds(c.transform.position);
            }
            c.DisableSkillUse();
            SlowMovement(c, true);
        }

    }

}
