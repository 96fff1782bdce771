/*
 * Copies the inspector color to every listed particle system's start color and to every material
 * color component, but only when the color changes.
 */
using UnityEngine;

namespace Game.Util
{
    public class ColorParams : MonoBehaviour
    {
        public Color color = Color.white;
        private Color previousColor;
        public ParticleSystem[] particleSystems;
        public MaterialInstanceColor[] instanceColors;

        void FixedUpdate()
        {
            // previousColor starts as transparent black, so the default white is applied on the
            // first step.
            if (previousColor != color)
            {
                foreach (ParticleSystem current in particleSystems)
                {
                    current.startColor = color; 
                }

                foreach (MaterialInstanceColor instanceColor in instanceColors)
                {
                    instanceColor.color = color;
                }

                previousColor = color;
            }
        }
    }
}
