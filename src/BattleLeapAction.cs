/*
 * Runs a leap skill as a Move. OnStart plays the leap animation and attaches a charging effect to
 * the spine bone. SetParams must be called before landing: it stores the skill level and aims the
 * move at a point maxRange ahead. When the target is reached, each Hitable within impactRange
 * takes physical damage, and some targets may also be stunned and knocked up. The attached effect
 * is then replaced by a dissipate effect before the base Move finishes.
 */
using UnityEngine;
using Game.Core;
using Game.Gameplay;
using Game.Skill;
using Game.Util;
using Common.Util;

public class BattleLeapAction : Move
{
    private static float skipAOEBelowVelocity;

	/// <summary>
	/// Set by SetParams and read on landing for impactRange, activationChance and baseDuration.
	/// </summary>
	private SkillLevel skillParams;
    /// <summary>
    /// Created in OnStart and destroyed on landing.
    /// </summary>
    private GameObject fxInstance;

    protected override void OnStart()
    {
        charController.PlayAnimation(CharacterAnimations.BATTLELEAP, 1f, true);
        GameObject fxRef = ResourceUtil.Load<GameObject>("Particles/RhinoMountCharge/ChargingFXLanding", false);
        fxInstance = GameObject.Instantiate(fxRef) as GameObject;
        MeshUtil.AttachToParent(charController.GetModel().transform.FindChild("Bip01/Bip01_Spine").gameObject, fxInstance, "ThrowHandle", false);

        // The start effect is shown only for player-controlled characters, and it is parented to
        // this transform so it travels with the leap.
        if (charController is PlayerController)
        {
            GameObject vfx = Instantiate(ResourceUtil.Load<GameObject>("Particles/RhinoMountCharge/ChargingFXStart", false), transform.position, transform.rotation) as GameObject;
            vfx.transform.parent = transform;
        }
    }
	
	protected override void OnTargetReached()
	{
        // Fills hitColliders with the colliders within impactRange of the landing point, passing
        // this object's tag.
        TargetHelper.GetTargets(hitColliders, skillParams.impactRange, transform.position, tag, false);
		// handle cc; apply damage; apply buff
		foreach(Collider col in hitColliders) 
		{
			Hitable h = col.GetComponent<Hitable>();
			if (h != null)
			{
				// A false return from TakeDamage leads into the stun roll and the knockup, and a
				// true return skips both.
				if (!h.TakeDamage(Game.Skill.Skill.CalculateDamage(gameObject, skillParams, DamageType.PHYSICAL), null, true, false))
				{
                    if (RandomUtil.Chance(skillParams.activationChance))
                    {
                        CharController character = col.GetComponent<CharController>();
                        if (character != null)
                        {
                            Game.Buff.BuffController bc = character.GetBuffController();
                            // The stun lasts baseDuration.
                            bc.AddBuff("StunBattleLeap", new float[] { skillParams.baseDuration });
                        }
                    }
					Knockup kh = col.gameObject.AddComponent<Knockup>();
					kh.SetHeight(4);
				}
			}
		}

Destroy(fxInstance);
        var fx = ResourceUtil.Load<GameObject>("Particles/RhinoMountCharge/ChargingFXDissipate", false);
		GameObject fxLanding = Instantiate(fx, transform.position, transform.rotation) as GameObject;
		
		// The base call comes last, after damage and effects are handled.
		base.OnTargetReached();
	}
	
	public void SetParams(SkillLevel sl) {
		skillParams = sl;
		
		// For example, at (0,0,0) facing +z with maxRange 10, the target is (0,0,10).
		Vector3 t = transform.position + transform.forward * skillParams.maxRange;
		
		SetTarget(t);
	}
}
