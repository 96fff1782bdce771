/*
 * A skill action that plays CAST1, shows a hand effect for players, and on DoAction adds the
 * "adSkill" buff before running the base action.
 */
using UnityEngine;

namespace Game.Skill
{
	public class AdrenalineRushAction : SkillActionWithEffectTrigger
	{
		protected override Game.Core.CharacterAnimations AnimationType
		{
			get { return Game.Core.CharacterAnimations.CAST1; }
		}

		protected void Start() {
			if (Controller is Game.Core.PlayerController)
			{
				GameObject lhandVfx = Instantiate(Common.Util.ResourceUtil.Load<GameObject>("goblinshaman_medbuffarms", false), transform.position, transform.rotation) as GameObject;
				lhandVfx.transform.parent = transform;
			}
		}

		protected override void DoAction()
		{
			Game.Buff.BuffController bc = Controller.GetBuffController();
			// The buff receives damageRatio first, then baseDuration.
			bc.AddBuff("adSkill", new float[] { Level.damageRatio, Level.baseDuration });
			base.DoAction();
		}

	}
}
