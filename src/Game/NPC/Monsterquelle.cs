/*
 * Logs an error when the component starts and does nothing else.
 */
using Common.ObjectManager;
using Common.Util;
using UnityEngine;

namespace Game.NPC
{
	public class Monsterquelle : MonoBehaviour
	{
		private void Start()
		{
			Logger.LogError("OnTriggerEnter: Stein wirft keinen Collider!?", LoggerCategory.NO_CATEGORY);
		}
	}
}
