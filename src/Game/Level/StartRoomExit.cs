/*
 * Wins the current dungeon level when an object tagged Player enters this trigger.
 */
using UnityEngine;
using Common;
using Common.Dungeon;
using Common.ObjectManager;

namespace Game.Level {
	public class StartRoomExit : MonoBehaviour {

		private void OnTriggerEnter(Collider col)
		{
			if(col.tag == "Player") {
				Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.WinLevel();
			}
		}
	}
}
