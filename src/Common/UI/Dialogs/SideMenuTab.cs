/*
 * Tabs of the side menu, each showing its content and one of two buttons according to its focus.
 * All live tabs register in a shared static list. SetFocus on one tab clears focus on every other
 * tab before toggling its own, then reports the result through onFocusChanged.
 */
using System;
using System.Collections.Generic;
using Common.UI.Manager;
using UnityEngine;

namespace Common.UI.Dialogs
{
	public class SideMenuTab : MonoBehaviour
	{
		public GameObject content;
		public Action<SideMenuTab> onFocusChanged;

		public UIButton selectButtonActive;
		public UIButton selectButtonInactive;

		protected bool hasFocus;

		public static List<SideMenuTab> tabs;

		private void Awake()
		{
			if (tabs == null)
			{
				tabs = new List<SideMenuTab>();
			}
			tabs.Add(this);
			
			EventDelegate.Add(selectButtonActive.onClick, SetFocus);
			EventDelegate.Add(selectButtonInactive.onClick, SetFocus);
		}

		private void OnDestroy()
		{
			if (tabs != null)
			{
				tabs.Remove(this);
			}

			EventDelegate.Remove(selectButtonActive.onClick, SetFocus);
			EventDelegate.Remove(selectButtonInactive.onClick, SetFocus);
		}

		public void SetFocus()
		{
			// Clearing the others first keeps at most one tab focused across the whole list.
			foreach (SideMenuTab tab in tabs)
			{
                if (tab != this)
                {
					tab.SetFocusedState(false);
					
				}
			}

			// If hasFocus: If button pressed when open, close it. If inactive button pressed, send "onFocusChanged" to open it
			// If !hasFocus: If button pressed, send "onFocusChanged" to open it
			SetFocusedState(!hasFocus);

			if (onFocusChanged != null)
			{
				// Sends null when this tab has just lost focus, which SideMenuController reads as
				// a request to close.
				onFocusChanged(hasFocus ? this : null);
			}
		}

		private void SetFocusedState(bool recievedFocus)
		{
			// The hooks fire only on a real change, so clearing an already unfocused tab calls
			// neither.
			if (recievedFocus && !hasFocus)
			{
				OnReceivedFocus();
			}
			else if (!recievedFocus && hasFocus)
			{
				OnLostFocus();
			}

			hasFocus = recievedFocus;
			SetButtonState();

			if (content != null)
			{
				content.SetActive(hasFocus);
			}
		}

		private void SetButtonState()
		{
			if (selectButtonActive != null)
			{
				selectButtonActive.gameObject.SetActive(hasFocus);
			}

			if (selectButtonInactive != null)
			{
				selectButtonInactive.gameObject.SetActive(!hasFocus);
			}
		}

		protected virtual void OnReceivedFocus() {}
		protected virtual void OnLostFocus() {}
	}
}
