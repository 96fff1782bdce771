/*
 * Exit runs the exit manager's active exit when one exists, otherwise it shows a full loading
 * screen with a string-table message; Pause and Resume do nothing.
 */
namespace Game.UI
{
	using Common;
	using Common.Localization;
	using Common.UI;
	using UnityEngine;

	public class ExitController : MonoBehaviour
	{
		public void Exit()
		{
			if(global::Common.ObjectManager.ObjectManagerHub.Instance.ExitManager.HasActiveExit())
			{
				global::Common.ObjectManager.ObjectManagerHub.Instance.ExitManager.ActiveExit.Execute(true);
			}
			else
			{
				LoadingScreen.Show(global::Helpers.StringTable.GetString2(9701), null, global::Common.UI.LoadingScreen.Mode.Full);
			}
		}

		public void Pause()
		{
		}

		public void Resume()
		{
		}
	}
}
