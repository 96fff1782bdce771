using UnityEngine;

namespace Common.UI.NGUI
{
	/// <summary>
	/// Marks a widget that a LayoutState on one of its parents leaves unchanged.
	/// </summary>
	public class ParentLayoutIgnore : MonoBehaviour
	{
	}
}
