/*
 * Registers this object with the active hero as its animation test target on Start and clears it
 * again on destroy, doing nothing when no hero is active.
 */
using Common.EventManagement;
using UnityEngine;
using Common.Hero;
using Common.ObjectManager;

namespace Common.UI.Dialogs {
    public class AnimationTestInit : MonoBehaviour {

        // Use this for initialization
        void Start() {
            if(ObjectManagerHub.Instance.heroManager.GetActiveHero() != null) {
                ObjectManagerHub.Instance.heroManager.GetActiveHero().SetAnimationTestTarget(gameObject);
            }
        }

        void OnDestroy() {
            if(ObjectManagerHub.Instance.heroManager.GetActiveHero() != null) {
                ObjectManagerHub.Instance.heroManager.GetActiveHero().ClearAnimationTestTarget(gameObject);
            }
        }
    }
}
