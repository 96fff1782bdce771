/*
 * Five-second buff that ignores its parameters and needs a PlayerCombatController and a
 * NavMeshAgent on the holder. It saves health regen and sets it to 0.2, halves
 * AttackSpeedModifier, doubles agent speed and attaches a war-cry effect. OnExit reverses each
 * change.
 */
using System;
using UnityEngine;

namespace Game.Buff {
    public class Warcry : BaseBuff {
        private float healthRegen;
        private GameObject circle;
        public Warcry(params float[] p) {
            this.duration = 5f;
            this.particlesName = ParticleName.characterIsBattleCrying;
        }
        public override void OnApply(Game.Core.CharController c) {
            Game.Core.PlayerCombatController cc = c.GetComponent<Game.Core.PlayerCombatController>();
            healthRegen = cc.HealthRegen;
            cc.HealthRegen = 0.2f;
            // Halving here and doubling on exit restores the value, for example 1.0 to 0.5 to 1.0,
            // only if nothing else changes it in between.
            cc.AttackSpeedModifier = cc.AttackSpeedModifier / 2;
            NavMeshAgent a = c.GetComponent<NavMeshAgent>();
            a.speed *= 2;
            GameObject warCryPrefab = Common.Util.ResourceUtil.Load<GameObject>(ParticleName.characterWarCryEffect);
			// Spawned one unit above the holder and parented so it follows them.
			circle = GameObject.Instantiate(warCryPrefab, c.transform.position + Vector3.up, warCryPrefab.transform.rotation) as GameObject;
			circle.transform.parent = c.transform;
        }

        public override void OnExit(Game.Core.CharController c) {
            Game.Core.PlayerCombatController cc = c.GetComponent<Game.Core.PlayerCombatController>();
            // The regen saved at apply is restored, not derived from the current value.
            cc.HealthRegen = healthRegen;
            cc.AttackSpeedModifier = cc.AttackSpeedModifier * 2;
            NavMeshAgent a = c.GetComponent<NavMeshAgent>();
            a.speed = a.speed/2;
            UnityEngine.Object.Destroy(circle);
        }
    }
}
