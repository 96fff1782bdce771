/*
 * While this tutorial action is active, the listed skill indices are disabled on the controller.
 * Deactivating it passes the same list back for removal, after the base SetActive.
 */
namespace Tutorial {
  using System.Collections.Generic;

  using Game.UI;

  using UnityEngine;

  public class TutorialDisableSkillAction : TutorialAction {
    public List<int>             disableSkillIndices;
    public LQActionButtonsController controller;

    protected override void SetActive(bool active) {
      base.SetActive(active);
      if (active) {
        controller.AddToDisabledSkillIndices(disableSkillIndices);
      } else {
        controller.RemoveFromDisabledSkillIndices(disableSkillIndices);
      }
    }
  }
}
