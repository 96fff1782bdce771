/*
 * Abstract base for potion buffs that spread a total amount over a duration. While active, it
 * turns on the health-bar particles in the action-button UI.
 */
using UnityEngine;
using Game.Skill;
using Game.Core;

namespace Game.Buff
{
    public abstract class PotionBuff : BaseBuff
    {

        protected float perTickAmount;
        protected CombatController combatController;

        public PotionBuff(params float[] parameter)
        {
            // Needs at least two parameters, in the order total and duration. For example, 60 over
            // 3 gives 20 per unit of duration. A duration of 0 gives Infinity or NaN.
            perTickAmount = parameter[0]/parameter[1];
            duration = parameter[1];
            LoadPotionEffect();
        }
        
        /// <summary>
        /// This method is called from the constructor, so a subclass override runs before that
        /// subclass's own constructor body.
        /// </summary>
        protected virtual void LoadPotionEffect()
        {
            effectPrefab = Common.Util.ResourceUtil.Load<GameObject>(ParticleName.characterHealing);
        }

        /// <summary>
        /// Does not call base.OnApply. It caches the CombatController for subclasses.
        /// </summary>
        public override void OnApply(CharController c)
        {
            combatController = c.GetComponent<CombatController>();
            // Both null checks let the buff run when the hub or the action-button UI does not
            // exist.
            if (Common.ObjectManager.ObjectManagerHub.Instance != null)
            {
                if (Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.ActionButtons != null)
                {
                    Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.ActionButtons.healthBarParticles.SetActive(true);
                    // Clearing before emission is re-enabled drops any particles left over from an
                    // earlier potion.
                    Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.ActionButtons.healthBarParticles.particleSystem.Clear();
                    Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.ActionButtons.healthBarParticles.particleSystem.enableEmission = true;
                }
            }
        }

		public override void OnExit(CharController c)
        {
            base.OnExit(c);
            
            if (Common.ObjectManager.ObjectManagerHub.Instance != null)
            {
                if (Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.ActionButtons != null)
                {
                    // Only emission is stopped and the object stays active, so particles already
                    // emitted can finish.
                    Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.ActionButtons.healthBarParticles.particleSystem.enableEmission = false;
                }
            }
        }

    }
}
