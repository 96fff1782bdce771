/*
 * Base for always-on buffs whose visual effect stays hidden and flashes for activeDuration seconds
 * when a subclass calls ActivateEffect. UpdatePassive hides the effect once that time has passed,
 * then runs OnTick.
 */
using Common;
using Common.Util;
using Game.Core;
using UnityEngine;

namespace Game
{
    namespace Buff
    {
        public abstract class Passive : BaseBuff
        {
            protected float activeDuration = 2;
            /// <summary>
            /// Starts at infinity so the expiry check cannot pass before a start time has been
            /// recorded.
            /// </summary>
            private float startValue = float.PositiveInfinity;
            public Passive(){}
            public Passive(string s)
            {
                effectPrefab = ResourceUtil.Load<GameObject>(s);
            }
            
            public override void OnApply(CharController cc)
            {
                DeactivateEffect();
            }

            public override void UpdatePassive(CharController thiscCtrl)
            {
                if(thisObject != null)
                {
                    if(thisObject.activeSelf)
                    {
                        // If the effect was activated at 10.0 with activeDuration 2, the first
                        // update at or after 12.0 hides it.
                        if((Time.time-startValue)>=activeDuration)
                        {
                            DeactivateEffect();
                        }
                    }
                }
                OnTick(thiscCtrl);
            }
            protected void ActivateEffect(bool shouldSave = true)
            {
                if (thisObject != null)
                {
                    // Activating an effect that is already visible does nothing, so repeated
                    // triggers do not extend the flash.
                    if (!thisObject.activeSelf)
                    {
                        // Without saving, the previous start time stays, so the effect may hide on
                        // the next update or, if no start time was ever saved, stay visible until
                        // hidden elsewhere.
                        if(true==shouldSave)
                        {
                            startValue = Time.time;
                        }
                        thisObject.SetActive(true);
                    }
                }
                else
                {
                    Logger.LogWarning("have a null buff=" + GetName(), LoggerCategory.NO_CATEGORY);
                }
            }
            protected void DeactivateEffect()
            {
                if (thisObject != null)
                {
                    thisObject.SetActive(false);
                }
            }
        }
    }
}
