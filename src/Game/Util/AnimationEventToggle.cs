/*
 * Switches three inspector-assigned groups of game objects on or off. Each public method takes no
 * arguments and passes one fixed group and a fixed state to ToggleGroup, so several objects change
 * together from a single call.
 */
using UnityEngine;
using Common.Util;

namespace Game.Util
{
    public class AnimationEventToggle : MonoBehaviour
    {
        public GameObject[] group1;
        public GameObject[] group2;
        public GameObject[] group3;

        #region Enable
        public void EnableGroup1()
        {
            EnableGroup(group1);
        }
        public void EnableGroup2()
        {
            EnableGroup(group2);
        }
        public void EnableGroup3()
        {
            EnableGroup(group3);
        }
        #endregion

        #region Disable
        public void DisableGroup1()
        {
            DisableGroup(group1);
        }
        public void DisableGroup2()
        {
            DisableGroup(group2);
        }
        public void DisableGroup3()
        {
            DisableGroup(group3);
        }
        #endregion

        private void EnableGroup(GameObject[] group)
        {
            ToggleGroup(group, true);
        }

        private void DisableGroup(GameObject[] group)
        {
            ToggleGroup(group, false);
        }

        /// <summary>
        /// Sets every element of the group to the given state. A null array or a null element
        /// throws, and the elements processed before that point keep their new state.
        /// </summary>
        private void ToggleGroup(GameObject[] group, bool value)
        {
            foreach (GameObject go in group)
            {
                go.SetActive(value);
            }
        }
    }
}
