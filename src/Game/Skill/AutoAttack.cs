/*
 * Runs the player's basic attack as a built-in single-level skill whose cooldown is rewritten on
 * each cast. Apply does nothing while the current attack is still active. For a non-ranged attack
 * it first tries to dash toward the nearest enemy, and if the dash happens it ends the cast there.
 * Otherwise it starts the next attack on the combat controller and sets the cooldown from that
 * attack. It then aims: melee within its cone angle, ranged over 180 degrees with movement locked.
 * OnUpdate re-enables movement unless a SkillDisablesPlayerMovement component is present.
 */
using UnityEngine;
using Game.Core;
using Common.Util;
using Game.Core.Attacks;

namespace Game.Skill
{
    public class AutoAttack : Skill
    {
        public static float AttackSpeedScale;

        PlayerCombatController playerCombat;

        public AutoAttack(PlayerCombatController playerCombat)
            : base(CreateDescription(), 1)
        {
            this.playerCombat = playerCombat;
        }

        public override bool Apply(GameObject caster)
        {
            // Returning false reports that no cast happened, so an attack in progress is never cut
            // short.
            if (playerCombat.CurrentAttack.IsActive())
            {
                return false;
            }

            PlayerController playerController = caster.GetComponent<PlayerController>();
            if (playerCombat.CurrentAttack as RangedAttack == null)
            {
                if (playerController.DashToNearestEnemy())
                {
                    // On this path the dash stands in for the swing, and a zero cooldown keeps the
                    // next cast from waiting on an attack that never started.
                    Definition.levels[0].coolDown = 0;
                    return true;
                }
            }

            playerCombat.StartNextAttack();
            // After StartNextAttack, CurrentAttack is the new attack, so the cooldown matches its
            // length. For example, an attack with AttackDuration 0.4 sets a 0.4 s cooldown in
            // place of the 0.6 default from CreateDescription.
            this.Definition.levels[0].coolDown = playerCombat.CurrentAttack.AttackDuration;
            
            if (playerCombat.CurrentAttack as RangedAttack == null)
            {
                // Assumes every non-AOE attack is a MeleeAttack; any other type leaves
                // the cast null.
                playerController.AutoAim(playerCombat.CurrentAttack.damageRange, (playerCombat.CurrentAttack as MeleeAttack).coneAngle);
            }
            else
            {
                // Ranged attacks search a 180-degree arc and lock movement; OnUpdate releases that
                // lock later.
                playerController.AutoAim(playerCombat.CurrentAttack.damageRange, 180);
                playerController.DisableMovement();
            }

            return true;
        }

        public override void OnEnter( GameObject caster ) 
        {
            base.OnEnter( caster ) ;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            // This check lets any other skill that adds a SkillDisablesPlayerMovement component
            // keep the player still past this update.
            if (playerCombat.gameObject.GetComponent<SkillDisablesPlayerMovement>() == null)
            {
                playerCombat.GetPlayerController().EnableMovement();
            }
        }

        public static new SkillDescription CreateDescription()
        {
            SkillDescription description = new SkillDescription();

            description.idString = "autoattack";
            // This id sits just above DodgeRoll's int.MaxValue - 1, so the two built-in skills
            // stay distinct.
            description.id = int.MaxValue;
            description.levels = new SkillLevel[1];
            description.levels[0] = new SkillLevel();
            description.levels[0].level = 1;
            description.levels[0].coolDown = 0.6f;

            return description;
        }
    }
}
