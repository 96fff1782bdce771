/*
 * Holy aura skill effect: each cast plays the instigator's CAST1 animation and attaches a
 * HolyAuraAction component to it. That component gets the blast prefab, loaded once per instance,
 * and the cast level.
 */
using UnityEngine;
using Game.Core;


namespace Game.Skill
  {
   public class HolyAura : SkillEffectBase
   {
      GameObject holyAuraCircle ;

      public HolyAura ()
      {
         holyAuraCircle = Common.Util.ResourceUtil.Load<GameObject>("Prefabs/Skill/Special/PsychicForce/HolyAuraBlast");
      }

      public override bool Apply (SkillLevel skillDef, GameObject instigator)
      {
         instigator.GetComponent<CharController>().PlayAnimation(CharacterAnimations.CAST1);
         
         HolyAuraAction halA = instigator.AddComponent<HolyAuraAction>();
         halA.SetParams(holyAuraCircle,skillDef);
         return true;
      }
   }
}
