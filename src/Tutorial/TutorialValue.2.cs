using UnityEngine;

namespace Tutorial
{
    /// <summary>
    /// There are no explicit values here. TutorialDungeon is 0, and inserting a member renumbers
    /// the ones after it.
    /// </summary>
    public enum TutorialValue
    {
        TutorialDungeon,
        IntroTutorial,
        HeroTrained,
        PotionTutorial,
        RecruitTutorial,
        PassiveSkillEquipped,
        UltimateSkillEquipped
    }
}
