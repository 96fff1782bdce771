using Common.EventManagement;

namespace Common.ObjectManager
{
    /// <summary>
    /// Interface for manageable objects
    /// </summary>
    public interface IManageableObject
    {
        /// <summary>
        /// References to the object manager
        /// </summary>
        DispatcherReference DispRef { get; set; }     

        /// <summary>
        /// Raises an event on all listeners
        /// </summary>
        /// <param name="e">the event</param>
        void RaiseEvent(ManagedObjectEvent e);

        /// <summary>
        /// Drops the reference held in DispRef.
        /// </summary>
        void ClearDispRef();
    }
 
}
