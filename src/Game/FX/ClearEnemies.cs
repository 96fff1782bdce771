/*
 * When enabled, finds every active NPCCombatController in the scene and attaches a
 * ShrinkAndDestroy component to each one's GameObject.
 */
using UnityEngine;

namespace Game.FX
{
	public class ClearEnemies : MonoBehaviour
	{
		// Use this for initialization
		void OnEnable () {
			Core.NPCCombatController[] allEnemies = FindObjectsOfType(typeof(Core.NPCCombatController)) as Core.NPCCombatController[];
			
			foreach (Core.NPCCombatController e in allEnemies)
			{
				GameObject enemy = e.gameObject;
				ShrinkAndDestroy sad = enemy.AddComponent<ShrinkAndDestroy>();
			}
		}
	}
}
