/*
 * Start passes ApplyAnimation and delay to Invoker.Invoke, which sets the triggerFunction trigger
 * on this object's Animator.
 */
namespace Tutorial {
  using Common;

  using UnityEngine;

  public class RotateHero : MonoBehaviour {
    public string triggerFunction;
    public float yAngle;
    public float delay;

    void Start() {
      Invoker.Invoke(ApplyAnimation, delay);
    }

    void ApplyAnimation() {
      GetComponent<Animator>().SetTrigger(triggerFunction);
    }
  }
}
