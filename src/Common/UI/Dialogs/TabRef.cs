using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// A tab of the shop screen: the tab number its offers carry.
	/// </summary>
	public class TabRef : MonoBehaviour
	{
		public int tab;
	}
}
