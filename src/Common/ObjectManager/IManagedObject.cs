namespace Common.ObjectManager
{
    /// <summary>
    /// Interface for all Mono behaviours that are managed by the ObjectManaager
    /// </summary>
    public interface IManagedObject
    {
        /// <summary>
        /// Lifecycle callbacks from the object manager: prepare, then initialize, then destroyed.
        /// </summary>
        void ObjectDestroyed();
        void ObjectPrepare();
        void ObjectInitialized();
    }

    
}
