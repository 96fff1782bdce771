/*
 * Models the player's chest-opening action as a Skill. A factory builds a one-level description on
 * the fly, and Apply succeeds without running any effect.
 */
using UnityEngine;
using Game.Core;

namespace Game.Skill
  {
   public class OpenChestSkill : Skill
   {
      public Common.Dungeon.DungeonChest Chest ;

      public OpenChestSkill (SkillDescription base_, int level_) : base(base_, level_)
      {
      }

      public static OpenChestSkill CreateChestSkill ()
      {
         SkillDescription skillDef = new SkillDescription ();
         skillDef.levels = new SkillLevel[]{new SkillLevel ()};
         skillDef.idString = "PLAYER_ACTION_OPEN_CHEST";
         // Level 0 must match the level of the single SkillLevel; otherwise the base constructor
         // finds no match and logs an error.
         OpenChestSkill chestSkill = new OpenChestSkill (skillDef, 0);
         return chestSkill;
      }

      

      /// <summary>
      /// Overrides the base Apply, so no effect is called and no missing-effect error is logged.
      /// </summary>
      public override bool Apply(GameObject instigator)
      {
        return true;
      }

      }
  }
