/*
 * Spins its object every frame at a set number of Euler degrees per second.
 */
using UnityEngine;

namespace Common.UI
{
    public class RotateItem : MonoBehaviour
    {
        public Vector3 eulerAnglesPerSecond = new Vector3(0, 360, 0);

        /// <summary>
        /// When true, Time.timeScale is ignored, so rotation continues even at a time scale of
        /// zero.
        /// </summary>
        public bool unscaledTime = true;

        Transform myTransform;

        void Awake()
        {
            myTransform = transform;
        }

        void Update()
        {
            float deltaTime;
            if (unscaledTime)
            {
                deltaTime = Time.unscaledDeltaTime;
            }
            else
            {
                deltaTime = Time.deltaTime;
            }
            myTransform.Rotate(eulerAnglesPerSecond * deltaTime);
        }
    }

}
