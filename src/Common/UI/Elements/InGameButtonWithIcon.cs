using Common.ObjectManager;
using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// A HUD button with an icon: it keeps the UIButtons on it and below it, which its subclasses
	/// switch together, and a dispatcher for its presses.
	/// </summary>
	public class InGameButtonWithIcon : MonoBehaviourWithDispatcher
	{
		public UISprite icon;

		protected UIButton[] buttons = new UIButton[0];

		protected virtual void Awake()
		{
			buttons = GetComponentsInChildren<UIButton>(true);
		}
	}
}
