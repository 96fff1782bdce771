using Game.Core;
using UnityEngine;

namespace Game.Arena
{
    /// <summary>
    /// Put on an arena monster: tells the arena manager when the monster dies.
    /// </summary>
    public class DeathNotification : MonoBehaviour
    {
        private static ArenaGameManager parent;

        public static void SetParent(ArenaGameManager manager)
        {
            parent = manager;
        }

        void Start()
        {
            GetComponent<CombatController>().onDied += OnDied;
        }

        private void OnDied(CombatController combatController)
        {
            parent.MonsterDied(gameObject);
        }
    }
}
