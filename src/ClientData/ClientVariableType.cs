/*
 * Eight client variable keys numbered 0 to 7, TutorialStates first and ParentalConsent last.
 */
namespace ClientData
{
    public enum ClientVariableType
    {
        TutorialStates,
        CustomSettings,
        BossGateAnimDifficulty,
        StartRoomAnim,
        WorldMapUnlockAnim,
        DifficultyUnlockAnim,
        BirthYearAndMonth,
        ParentalConsent
    }
}
