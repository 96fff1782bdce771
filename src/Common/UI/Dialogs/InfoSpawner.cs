using Common.EventManagement;
using UnityEngine;

namespace Common.UI.Dialogs
{
    /// <summary>
    /// Base for scene objects that show an overlay in info mode; subclasses set spawnedInstance in
    /// SpawnInfo.
    /// </summary>
    public abstract class InfoSpawner : MonoBehaviour
    {
        /// <summary>
        /// GameObject for the spawned instance.
        /// </summary>
        protected GameObject spawnedInstance;

        /// <summary>
        /// Called on start.
        /// </summary>
        protected abstract void StartActions();

        /// <summary>
        /// Spawn the info.
        /// </summary>
        protected abstract void SpawnInfo();

        /// <summary>
        /// Destroys the info.
        /// </summary>
        protected abstract void DestroyInfo();

        /// <summary>
        /// Called on destroy.
        /// </summary>
        protected abstract void DestroyActions();

        private void Start()
        {
            // Subscribed in Start, so a spawner whose Start has not run when Spawn is raised
            // misses that event.
            Events.Instance.AddListener<InfoModeEvent>(OnInfoMode);
            StartActions();
        }

        /// <summary>
        /// Handles the Info mode event.
        /// </summary>
        /// <param name="e">Event.</param>
        private void OnInfoMode(InfoModeEvent e)
        {
            switch(e.Type)
            {
                case InfoModeEventType.Spawn:
                    SpawnInfo();
                    break;

                case InfoModeEventType.Destroy:
                    DestroyInfo();
                    break;
            }

            //At last Add the referenced instance in the list, allowing for other changes to instance
            AddInstanceToList(e);
            // Runs after the add, so a Destroy event still reports the instance before the
            // reference is dropped.
            CleanUpInstance(e);
        }

        protected virtual void AddInstanceToList(InfoModeEvent e)
        {
            // Spawners without an instance add nothing to the list.
            if(spawnedInstance != null)
                e.GetInstances().Add(spawnedInstance);
        }

        protected virtual void CleanUpInstance(InfoModeEvent e)
        {
            // Only Destroy drops the reference; Spawn keeps it.
            if(e.Type == InfoModeEventType.Destroy)
                spawnedInstance = null;
        }

        private void OnDestroy()
        {
            EventManagement.Events.Instance.RemoveListener<InfoModeEvent>(OnInfoMode);
            DestroyActions();
        }
    }
}
