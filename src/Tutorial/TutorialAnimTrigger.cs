/*
 * Each public flag, once set, fires its Animator trigger (for Run, it sets the WalkSpeed float) on
 * the next fixed step. Its private twin never resets, so each fires at most once per component.
 */
namespace Tutorial {
  using UnityEngine;

  public class TutorialAnimTrigger : MonoBehaviour {
    public GameObject animatorFrom;
    public float     animationSpeed = 1.0f;
    public float     runSpeed = 1.5f;
    public Animator  animator;
    public bool      Uprise;
    private bool     _uprise;
    public bool      Victory;
    private bool     _victory;
    public bool      Attack;
    private bool     _attack;
    public bool      Run;
    private bool     _run;

    void Start() {
      // With no source object assigned, this object's own Animator is used.
      if (animatorFrom == null) {
        animatorFrom = this.gameObject;
      }
      animator = animatorFrom.GetComponent<Animator>();
    }

    void FixedUpdate() {
      if (animator != null) {
        // The speed is reapplied every fixed step, so edits to animationSpeed take effect on the
        // next step.
        animator.speed = animationSpeed;
      }
      if (Uprise && !_uprise) {
        animator.SetTrigger("Uprise");
        _uprise = true;
      }
      if (Victory && !_victory) {
        animator.SetTrigger("Victory");
        _victory = true;
      }
      if (Attack && !_attack) {
        animator.SetTrigger("Attack");
        _attack = true;
      }
      if (Run && !_run) {
        animator.SetFloat("WalkSpeed", runSpeed);
        _run = true;
      }
    }
  }
}
