/*
 * On click, creates a dungeon instance, makes it the current activity, then initializes its
 * layout.
 */
using UnityEngine;

namespace UIManagement
{
	public class UIDungeonTrigger : MonoBehaviour
	{
		void OnClick()
		{
			Common.Dungeon.DungeonInstance dungeon = Common.Dungeon.DungeonInstance.Create( 1000, 0 );
			Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.SetActivity( dungeon );
			dungeon.InitializeLayout();
		}
	}
}
