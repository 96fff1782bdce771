using Common.EventManagement;

namespace Common.ObjectManager
{
    /// <summary>
    /// Interface for objects that use the global event dispatcher.
    /// </summary>
    public interface IObjectWithDispatcher
    {
        /// <summary>
        /// Raises the event on the global dispatcher.
        /// </summary>
        void RaiseEvent(GameEvent e);

        Events Dispatcher { get; }
    }
}
