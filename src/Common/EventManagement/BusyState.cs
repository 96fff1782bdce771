/*
 * Defines two busy-state values, AlreadyBusy and Busy.
 */
namespace Common.EventManagement
{
    public enum BusyState
    {
        AlreadyBusy,
        Busy
    }
}
