/*
 * Narrows the base trigger to colliders that the base accepts and that are also tagged Player.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class PlayerTrigger : BehaviourTrigger
    {
        protected override bool ValidateCollider(Collider collider)
        {
            return base.ValidateCollider(collider) && collider.tag == "Player";
        }
    }
}
