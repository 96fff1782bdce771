/*
 * Poison dart skill effect: loads the needle and cloud prefabs once per instance. Each cast
 * attaches a CircularProjectileSpawnAction to the instigator with both prefabs and the cast level,
 * then reports success.
 */
using UnityEngine;
using Game.Core;


namespace Game.Skill
  {
   public class PoisonDart : SkillEffectBase
   {
      GameObject dart;
      GameObject cloud;

      public PoisonDart ()
      {
         dart = Common.Util.ResourceUtil.Load<GameObject>("Prefabs/Skill/PoisonDart/PoisonDartNeedle");
         cloud = Common.Util.ResourceUtil.Load<GameObject>("Prefabs/Skill/PoisonDart/PoisonDartCloud");
      }

      public override bool Apply (SkillLevel skillDef, GameObject instigator)
      {
         CircularProjectileSpawnAction halA = instigator.AddComponent<CircularProjectileSpawnAction>();
         halA.SetParams(dart,cloud,skillDef);
         return true;
      }
   }
}
