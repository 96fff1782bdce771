/*
 * When the state becomes ACTION, XP is marked as spawned on the loot control. Then each unlocked
 * achievement whose TutorialChallenge() returns true is claimed, and the others stay unclaimed.
 */
namespace Tutorial {
  using Common;
  using Common.Achievements;
  using Common.Item;
  using Common.ObjectManager;

  using Game.Gameplay;

  using UnityEngine;

  public class TutorialAchievementBehaviour : BehaviourStateObject {
    public TutorialLootControl lootControl;

    protected override void OnStateChanged() {
      if (state == BehaviourState.ACTION) {
        lootControl.SetCurrencySpawned(CURRENCY_IDs.XP);
        var achievements = ObjectManagerHub.Instance.AchievementManager.GetUnlockedAchievements();
        foreach (Achievement achievement in achievements) {
          if (achievement.TutorialChallenge()) {
            ObjectManagerHub.Instance.AchievementManager.Claim(achievement);
          }
        }
      }
    }

  }
}
