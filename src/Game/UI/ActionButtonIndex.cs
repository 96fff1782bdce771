using UnityEngine;

namespace Game.UI
{
	/// <summary>
	/// Marks a spawn point of the HUD's action buttons with the index of the button it holds.
	/// </summary>
	public class ActionButtonIndex : MonoBehaviour
	{
		public int Index;
	}
}
