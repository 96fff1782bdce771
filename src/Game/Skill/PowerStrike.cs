/*
 * Power strike skill effect: each cast adds a PowerStrikeAction to the instigator and passes it
 * the preloaded prefab, the cast level and a fixed duration.
 */
using UnityEngine;
using Game.Core;


namespace Game.Skill
  {
   public class PowerStrike : SkillEffectBase
   {
      GameObject powerStrikeObject;
      /// <summary>
      /// Fixed at 5f for every level; no SkillLevel value changes it.
      /// </summary>
      float duration = 5f;

      public PowerStrike ()
      {
         powerStrikeObject = Common.Util.ResourceUtil.Load<GameObject>("Prefabs/Skill/Special/PowerStrike/PowerStrike");
      }

      public override bool Apply (SkillLevel skillDef, GameObject instigator)
      {
         PowerStrikeAction powerStrike = instigator.AddComponent<PowerStrikeAction>();
         powerStrike.SetParams(powerStrikeObject,skillDef,duration);
         return true;
      }
   }
}
