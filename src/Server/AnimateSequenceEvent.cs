/*
 * Defines server type options, tutorial drop item keys and a parameterless delegate.
 */
namespace Server {
    public enum ServerType
    {
        Dummy,
        Remote,
        Local
    }
}
namespace Tutorial
{
    public enum DropItemKey
    {
        None,
        TutorialDropBow,
    }
}
public delegate void InvokeDelegate ();
