/*
 * An instant skill action that plays the dragon-breath animation, shows a cast effect for players,
 * and adds the "skillBestialRoar" buff to its own character.
 */
using UnityEngine;

namespace Game.Skill
{
    public class BestialRoarAction : SkillActionWithEffectTrigger
    {
        protected override void Awake()
        {
            // IsInstant is set before base.Awake runs.
            IsInstant = true;
            base.Awake();
        }

        protected void Start()
        {
            if (Controller is Game.Core.PlayerController)
            {
                GameObject lhandVfx = Instantiate(Common.Util.ResourceUtil.Load<GameObject>("Particles/BestialRoar/CastVfx", false), transform.position, transform.rotation) as GameObject;
                lhandVfx.transform.parent = transform;
            }
        }
		
		protected override Game.Core.CharacterAnimations AnimationType
		{
			get { return Game.Core.CharacterAnimations.DRAGON_BREATH; }
		}

        protected override void DoAction()
        {
            // The whole skill level goes to the buff, not a value array.
            GetComponent<Game.Core.CharController>().GetBuffController().AddBuff("skillBestialRoar", Level);
        }
    }

}
