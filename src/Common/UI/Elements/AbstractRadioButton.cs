using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// One button of a RadioButtonGroup: a click selects it in its group, and the group sets the
	/// State of every button; subclasses show the state.
	/// </summary>
	public abstract class AbstractRadioButton : MonoBehaviour
	{
		private RadioButtonState state;

		public RadioButtonGroup Group { get; set; }

		public RadioButtonState State
		{
			get { return state; }
			set
			{
				state = value;
				OnStateChanged(value);
			}
		}

		protected abstract void OnStateChanged(RadioButtonState newState);

		void OnClick()
		{
			ClickedHandler(gameObject);
		}

		public virtual void ClickedHandler(GameObject sender)
		{
			if (Group != null)
			{
				Group.SetSelectedButton(this);
			}
		}
	}
}
