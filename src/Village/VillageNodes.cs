using Common.UI.Dialogs;
using UnityEngine;

namespace Village
{
    /// <summary>
    /// The village scene's notable info nodes, reachable while the scene is loaded.
    /// </summary>
    public class VillageNodes : MonoBehaviour
    {
        public VillageInfoSpawner castle;

        /// <summary>
        /// The castle's info node; null while no village is loaded.
        /// </summary>
        public static VillageInfoSpawner CastleInfoNode { get; private set; }

        void Awake()
        {
            CastleInfoNode = castle;
        }

        void OnDestroy()
        {
            if (CastleInfoNode == castle)
            {
                CastleInfoNode = null;
            }
        }
    }
}
