/*
 * Plays the dragon breath animation when the skill starts and, for player casters only, attaches
 * an extra effect loaded from a string-table resource path to the caster.
 */
using UnityEngine;
using Game.Core;
using Game.Util;
using Helpers;

namespace Game.Skill
{
    public class DragonBreathAction : SkillDisablesPlayerMovement
    {
        protected void Start()
        {
            Controller.PlayAnimation(CharacterAnimations.DRAGON_BREATH, 1.0f, true);
			
			if (Controller is PlayerController)
			{
				GameObject spawnPrefab = Instantiate(Common.Util.ResourceUtil.Load<GameObject>(StringTable.GetString2(81850), false), transform.position, transform.rotation) as GameObject;
				spawnPrefab.transform.parent = transform;
			}
        }
    }
}
