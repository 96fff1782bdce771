using System;
using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// A switch of the settings screen: a click flips it and tells OnToggle; Toggle sets it from
	/// the saved value without telling. Its on and off objects show the state.
	/// </summary>
	public class ButtonToggle : MonoBehaviour
	{
		public GameObject onState;

		public GameObject offState;

		public event Action<bool> OnToggle;

		private bool isOn;

		public void Toggle(bool on)
		{
			isOn = on;
			if (onState != null)
				onState.SetActive(on);
			if (offState != null)
				offState.SetActive(!on);
		}

		private void OnClick()
		{
			Toggle(!isOn);
			if (OnToggle != null)
				OnToggle(isOn);
		}
	}
}
