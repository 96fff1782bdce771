using UnityEngine;

namespace Common.EventManagement
{
	/// <summary>
	/// A UI element was selected: carries the element's kind as its event type and the selected
	/// object, or no object for a selection change with only a flag (Clear drops the selection).
	/// </summary>
	public class SelectedUIEvent : GameEventWithType<UI_ELEMENT_TYPE>
	{
		private readonly GameObject selectedGameObject;

		private readonly EventFlag flag;

		public SelectedUIEvent(UI_ELEMENT_TYPE type, GameObject selectedGameObject, EventFlag flag = EventFlag.None) : base(type)
		{
			this.selectedGameObject = selectedGameObject;
			this.flag = flag;
		}

		public GameObject SelectedGameObject
		{
			get { return selectedGameObject; }
		}

		public EventFlag eventFlag
		{
			get { return flag; }
		}

		/// <summary>
		/// Announces a selection change with no selected object on the global dispatcher.
		/// </summary>
		public static void Trigger(EventFlag flag)
		{
			Events.Instance.Dispatch(new SelectedUIEvent(UI_ELEMENT_TYPE.DEFAULT, null, flag));
		}
	}
}
