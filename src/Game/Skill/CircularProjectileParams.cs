/*
 * Holds inspector-set values that default to a duration of 0.5 and 12 projectiles.
 */
using UnityEngine;

namespace Game.Skill
{
    public class CircularProjectileParams : MonoBehaviour
    {
        public float duration = 0.5f;
        public int numProjectiles = 12;
    }
}
