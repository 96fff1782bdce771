/*
 * Binds a SkillDescription to one of its levels and, for ACTIVE or ULTIMATE skills that name an
 * effect, to a SkillEffectBase fetched from SkillEffectCache. Apply, CanCast, CheckTarget and
 * ApplyWithTargets pass the chosen level to that effect. One timestamp tracks the cooldown:
 * MarkUsed, MarkUsedWithRemaining and ResetCooldown write it, and the cooldown getters read it.
 * The static CalculateDamage turns the instigator's CombatController stats into a Damage value.
 */
using UnityEngine;
using Game.Core;

using Common.Util;

namespace Game.Skill
  {
   public class Skill
   {
      protected SkillDescription Definition;
      SkillLevel thisLevel;
      /// <summary>
      /// NegativeInfinity makes the elapsed time infinite, so GetRemainingCooldown clamps to 0 and
      /// the skill starts ready.
      /// </summary>
      float lastUsedTime = float.NegativeInfinity;
      SkillEffectBase skillEffect;


      public Skill (SkillDescription base_, int level_)
      {
         // Scans every level, and if several share level_, the last match wins. With no match
         // Definition stays null and the constructor only logs an error.
         foreach (SkillLevel lv in base_.levels)
         {
            if (lv.level == level_)
            {
               this.Definition = base_;
               this.thisLevel = lv;
            }
         }
         if (this.Definition == null)
         {
            Logger.LogError ("Skill level " + level_ + " does not exist for skill " + base_.idString, LoggerCategory.NO_CATEGORY);
         }
         else
         {
         
            if (!string.IsNullOrEmpty (this.Definition.skillEffect))
            {
               // Other skill types never get an effect, even when the description names one.
               if (this.Definition.type == SkillType.ACTIVE || this.Definition.type == SkillType.ULTIMATE)
               {
                  this.skillEffect = SkillEffectCache.FromString (this.Definition.skillEffect);
                  if(this.skillEffect == null)
                  {
                     string str = "Could not load skill effect ";
                     Logger.LogError (str + this.Definition.skillEffect, LoggerCategory.NO_CATEGORY);
                  }
               }
            }
         }
      }

      public virtual bool Apply (GameObject instigator)
      {
         if (this.skillEffect == null)
         {
            Logger.LogError("Could not load skill effect "+this.Definition.skillEffect, LoggerCategory.NO_CATEGORY);
            return false;
         }
         return this.skillEffect.Apply(this.thisLevel,instigator);
      }

      public virtual void OnEnter (GameObject instigator)
      {

      }

      public virtual void OnUpdate ()
      {

      }

      /// <summary>
      /// Unlike Apply, this method and the next two use the effect without a null check. They need
      /// an ACTIVE or ULTIMATE skill whose effect resolved.
      /// </summary>
      public bool CanCast(GameObject instigator)
      {
         return this.skillEffect.CanCast(this.thisLevel,instigator);
      }

      public bool CheckTarget (GameObject instigator)
      {
        return this.skillEffect.CheckTarget(this.thisLevel,instigator);
      }

      public void ApplyWithTargets (int damageType,GameObject instigator,GameObject target)
      {
        this.skillEffect.ApplyWithTargets(this.thisLevel,damageType,instigator,target);
      }

      public void MarkUsed()
      {
        this.lastUsedTime = Time.time;
      }

      public void MarkUsedWithRemaining(float remainingTime)
      {
        // Backdates the stamp so the given time remains. Example: coolDown 10 and remaining 4 at
        // time 100 store 94, which leaves 6 elapsed and 4 to go.
        this.lastUsedTime = Time.time - (thisLevel.coolDown-remainingTime);
      }

      public float GetManaCost()
      {
        return thisLevel.manaCost;
      }

      public float GetCooldown()
      {
        return thisLevel.coolDown;
      }

      public float GetRemainingCooldown()
      {
        // Elapsed time is fixedTime minus the stamp, and the clamp holds the result at 0 once the
        // cooldown has passed.
        return Mathf.Max(0,thisLevel.coolDown-(Time.fixedTime - lastUsedTime));
      }

      /// <summary>
      /// Makes the skill ready at once, as if never used.
      /// </summary>
      public void ResetCooldown()
      {
        lastUsedTime = float.NegativeInfinity;
      }

      public float GetCooldownRatio()
      {
        // Falls from 1 just after use to 0 when ready. A coolDown of 0 divides 0 by 0 and gives
        // NaN.
        return GetRemainingCooldown()/thisLevel.coolDown;
      }

      public string GetName()
      {
        return TypeUtil.GetLocalizedTypeName(Definition);
      }

      public SkillType GetSkillType()
      {
        return Definition.type;
      }

      public string GetDescription()
      {
        return Definition.GetDescription();
      }

      public string GetLocalizedName()
      {
        return TypeUtil.GetLocalizedTypeDescription(Definition);
      }

      public SkillLevel GetLevel()
      {
        return thisLevel;
      }

      public string GetEffectName()
      {
        return Definition.skillEffect;
      }


      public override string ToString()
      {
        return this.Definition.idString + " lv " + thisLevel.level;
      }

     public static Damage CalculateDamage(GameObject instigator, SkillLevel skillDef, DamageType dmgType = DamageType.PHYSICAL)
      {
          // Takes baseDamage and damageRatio from the level, then calls the overload below.
          return CalculateDamage(instigator, skillDef.baseDamage, skillDef.damageRatio, dmgType);
      }
      /// <summary>
      /// Calculates damage as baseDamage plus ratio times a random roll of the instigator's attack damage
      /// </summary>
      public static Damage CalculateDamage (GameObject instigator, float baseDamage, float ratio,DamageType dmgType = DamageType.PHYSICAL)
      {
         if (instigator == null)
         {
            // A null instigator yields zero, non-critical physical damage, whatever dmgType was
            // asked for.
            return new Damage (0f, 0f, Vector3.zero, false, DamageType.PHYSICAL);
         }
         CombatController combatter = instigator.GetComponent<CombatController> ();
         
         if (null == combatter)
         {
            throw new MissingComponentException ("Skill Applicator " + instigator.name + " Does not have a combamtter");
         }
         
        
         
         // The crit roll uses CritChance, and the damage roll is a uniform float between the
         // attack's min and max damage.
         bool crit = Common.Util.RandomUtil.Chance(combatter.CritChance);
         float minDam = combatter.CurrentAttack.minAttackDamage;
         float maxDam = combatter.CurrentAttack.maxAttackDamage;
         float strandDam = UnityEngine.Random.Range (minDam, maxDam);
         // Gives the roll's position in the range: 0 at min and 1 at max. Equal min and max divide
         // 0 by 0 and give NaN.
         float yankDam = (strandDam - minDam) / (maxDam - minDam);
         // Example: base 20, ratio 1.5, range 10 to 30 and roll 18 give position 0.4 and total 47.
         // A crit with CritDamage 2 makes it 94.
         float TotalDam = baseDamage + ratio * strandDam;
         if (crit)
         {
            TotalDam *= combatter.CritDamage;
         }
         return new Damage (TotalDam, yankDam, Vector3.zero, crit, dmgType);
      }

      public int GetId()
      {
         return this.Definition.id;
      }
   }
  }
