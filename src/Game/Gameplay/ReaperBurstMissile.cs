/*
 * Once the base Missile update has run, steers toward the player object each frame. It rises or
 * sinks toward a point two units above the player and yaws toward the player in the XZ plane, with
 * each step capped per frame.
 */
using Game.Core;
using UnityEngine;
using Game.AI;
using Common.ObjectManager;
using Common.Util;

namespace Game.Gameplay
{
    public class ReaperBurstMissile : Missile
    {
        public float angularSpeed = 90.0f;

        protected override void OnUpdate()
        {
            base.OnUpdate();

            GameObject target = this.GetPlayerObject();

            if(target == null)
                return;

            Vector3 target_pos = target.transform.position;
            float my_height = 2;

            Vector3 pos = this.transform.position;
            // The sign sets the turn direction and the size is clamped below. For example, at 30
            // degrees off with angularSpeed 90 and a 0.02 s frame, the missile turns 1.8 degrees
            // this frame.
            float mod_by_angle = MathUtil.SignedAngle(MathUtil.FlattenToXZ(transform.forward), MathUtil.FlattenToXZ(target_pos - pos));

            //y pos update
            pos.y += Mathf.Sign(target_pos.y + my_height - pos.y) * Mathf.Min(Mathf.Abs(target_pos.y + my_height - pos.y), speed * Time.deltaTime);

            //angle update
            float angle_to_turn = Mathf.Sign(mod_by_angle)*Mathf.Min(Mathf.Abs(mod_by_angle), angularSpeed * Time.deltaTime);


            transform.position = pos;
            transform.Rotate(Vector3.up, angle_to_turn);


        }



    }

}
