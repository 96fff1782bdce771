using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// A place (the hero's figure) an inventory item can be dropped on to be equipped into the
	/// slot its kind goes to.
	/// </summary>
	public class EquipmentDropArea : MonoBehaviour
	{
	}
}
