/*
 * Keeps a set of radio buttons in a group with one selected at a time. Each button gets a link
 * back to the group, an optional default is switched on at start, and every new selection resets
 * all button states and dispatches a RadioButtonEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.ObjectManager;
using Common.EventManagement;

namespace Common.UI.Elements
{
	public class RadioButtonGroup : MonoBehaviourWithDispatcher 
	{
		public List<AbstractRadioButton> radioButtons;
		public AbstractRadioButton defaultButton;
		
		AbstractRadioButton selectedButton;

		public AbstractRadioButton SelectedButton
		{
			get { return selectedButton; }
		}

		public int SelectedButtonIndex
		{ 
			get 
			{
				// Returns -1 when nothing is selected, and also when the selected button is not in
				// the list.
				if( selectedButton == null )
					return -1;
				return radioButtons.IndexOf( selectedButton );
			}
		}
		
		public void Awake()
		{
			Init();
		}

		public void Init() 
		{
			foreach( AbstractRadioButton radio in radioButtons )
				radio.Group = this;
			
			// Only the default is switched on; the other buttons' states are left as they are.
			if( defaultButton != null )
			{
				defaultButton.State = RadioButtonState.On;
				selectedButton      = defaultButton;
			}
		}
		
		public void SetSelectedButton( AbstractRadioButton button )
		{
			// A null argument keeps the current selection, but the states are still refreshed and
			// the event is still dispatched with null.
			if( button != null )
				selectedButton = button;
			
			foreach( AbstractRadioButton radio in radioButtons )
				radio.State = (radio == selectedButton) ? RadioButtonState.On : RadioButtonState.Off;

			Dispatcher.Dispatch( new RadioButtonEvent( this, button ) );
		}
	}
}
