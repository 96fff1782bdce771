/*
 * Turns a character into a spinning whirl for the buff's duration, with damage handled by
 * MovingAEDamageBase. OnApply caches the character's model, starts the looping whirl animation
 * and, for a player only, attaches a camera effect timed to the buff. OnTick then spins that
 * cached model every frame, and OnExit plays the end animation and turns the model back to face
 * the controller's forward direction.
 */
namespace Game.Buff
{
    using Common.Util;
    using Game.Core;
    using UnityEngine;

    public class Whirlwind : MovingAEDamageBase
    {
        GameObject mesh;
        public Whirlwind(params float[] args)
            : base (args)
        {
            LoadEffect(Helpers.StringTable.GetString2(69578));
        }

        public override void OnApply(CharController cc)
        {
            // OnTick and OnExit both use this cached model, so OnApply has to run before either of
            // them.
            mesh = cc.GetModel();

            if (cc.HasAnimation(CharacterAnimations.WHIRL))
                cc.PlayAnimation(CharacterAnimations.WHIRL, 1.0f, true);
            
            if (cc is PlayerController)
            {
                var wind = ResourceUtil.Load<GameObject>("Effects/E_XuanBao", clone: false);
                var windGo = GameObject.Instantiate(wind, cc.transform.position, cc.transform.rotation) as GameObject;
                windGo.transform.parent = cc.transform;
                // The camera effect is given the buff's own duration so that it ends with the
                // whirl.
                windGo.GetComponent<SkillCameraAnimator>().duration = duration;
            }

            base.OnApply(cc);
        }

        public override void OnTick(CharController cc)
        {
            base.OnTick(cc);
            // Spins at 2000 degrees per second around the up axis. At 60 frames per second that is
            // about 33 degrees per frame.
            mesh.transform.Rotate(Vector3.up, -Time.deltaTime * 2000);
        }

        public override void OnExit(CharController cc)
        {
            if (cc.HasAnimation(CharacterAnimations.END_SKILL))
                cc.PlayAnimation(CharacterAnimations.END_SKILL, 1.0f, true);

            base.OnExit(cc);
            // Spinning leaves the model pointing in any direction, so its forward is reset to
            // match the controller's transform.
            mesh.transform.forward = cc.transform.forward;
        }
    }
}
