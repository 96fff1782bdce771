using UnityEngine;

namespace Game.UI
{
	/// <summary>
	/// The HUD's bar of useable items (the potions).
	/// </summary>
	public class UseableItemViewModel : MonoBehaviour
	{
	}
}
