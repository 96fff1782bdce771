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
		/// What a selection of nothing selects: an empty, inactive object that holds none of the
		/// components the listeners look for.
		/// </summary>
		private static GameObject nothing;

		/// <summary>
		/// Announces a selection change with no selected element on the global dispatcher.
		/// </summary>
		public static void Trigger(EventFlag flag)
		{
			if (nothing == null)
			{
				nothing = new GameObject("Nothing");
				nothing.SetActive(false);
			}
			Events.Instance.Dispatch(new SelectedUIEvent(UI_ELEMENT_TYPE.DEFAULT, nothing, flag));
		}
	}
}
