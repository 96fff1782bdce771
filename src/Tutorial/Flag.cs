/*
 * Two tutorial flags with explicit values 0 and 1.
 */
namespace Tutorial
{
    public enum Flag
    {
        TutorialCleanupTriggered = 0,
        TutorialMessageProcessed = 1
    }
}
