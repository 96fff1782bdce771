/*
 * Extends ThrownBomb with a flashing countdown that also detonates early when the player comes
 * close.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class WitchBomb : ThrownBomb
    {
        float flashingThreshold = 0.4f;
        protected override void Update()
        {
            if (currentState == State.Throwing)
            {
                // use default explosion on collide
                base.Update();
            }
            if (currentState == State.Countdown)
            {
                base.Update();
                // Skips the rest once the Unity object compares equal to null, as it does after
                // being destroyed.
                if (this != null)
                {
                    // Flashes on a 0.2 second cycle. Example: currentTimer 0.35 gives 0.35 % 0.2 =
                    // 0.15, which is not under 0.1, so the color argument is false.
                    SetBombCountdownColor(((currentTimer % 0.2f) < 0.1f));
                    if (this.GetPlayerObject() != null)
                    {
                        // Explodes early when the player is within 90% of damageRadius, but only
                        // while currentTimer is above flashingThreshold.
                        if (Vector3.Magnitude(transform.position - this.GetPlayerObject().transform.position) < damageRadius * 0.9f && currentTimer > flashingThreshold)
                        {
                            Explode();
                        }
                    }
                }
            }
        }
    }
}
