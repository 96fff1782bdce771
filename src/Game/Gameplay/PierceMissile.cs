/*
 * On explosion this missile may pierce: when RandomUtil.Chance passes for pierceChance, it deals
 * blast damage and marks itself done in place of the base explosion.
 */
using UnityEngine;
using Common.Util;

namespace Game.Gameplay
{
    public class PierceMissile : BlastMissile
    {
        public float pierceChance = 0.30f;
        
        protected override void OnExplode()
        {
            if (RandomUtil.Chance(pierceChance))
            {
                this.DoBlastDamage();
                this.done = true;
            } else
            {
                base.OnExplode();
            }
        }
    }
}
