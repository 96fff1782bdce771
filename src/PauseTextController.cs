/*
 * Shows the current dungeon wing's number and name on the pause screen each time it opens, but
 * only in dungeons that allow the green room.
 */
using UnityEngine;
using Common.ObjectManager;

public class PauseTextController : MonoBehaviour 
{
	#region Vars

	public UILabel wingInfo;
	
	public GameObject wingInfoContainer;

    #endregion

    #region Unity event functions

    private void Awake()
	{
		//init the text
		wingInfo.text = string.Empty;
	}
	
	private void OnEnable()
	{
		//update wing text if we use the greenroom
		if(ObjectManagerHub.Instance.currentActivity.mDungeon.IsGreenRoomAllowed() == true)
		{
			// When the green room is not allowed, the label keeps the text it already had.
			wingInfo.text = ObjectManagerHub.Instance.currentActivity.mDungeon.CurrentWing.GetWingNumberAndNameText();
		}
	}

    #endregion
}
