/*
 * Lists the reasons a chosen username can be rejected.
 */
namespace Common.Tracking
{
    public enum UsernameError
    {
        TooShort, 
        Offensive,
        Exists
    }
}
