using UnityEngine;

namespace UIManagement
{
	/// <summary>
	/// The player's HUD choices, kept in the preferences: the hand the HUD is laid out for and
	/// whether the joystick follows the touch (movable) or stays in its corner.
	/// </summary>
	public class HudSettings
	{
		private const string RightHandKey = "HudSettings.RightHand";
		private const string MovableKey = "HudSettings.LayoutMovable";

		public bool IsRightHand
		{
			get { return PlayerPrefs.GetInt(RightHandKey, 1) == 1; }
		}

		public bool GetIsLayoutMovable()
		{
			return PlayerPrefs.GetInt(MovableKey, 0) == 1;
		}
	}
}
