/*
 * A GameEvent with no type parameter that carries one UI_LAYOUT value, set at construction and
 * read through Layout.
 */
using Common.EventManagement;

namespace Common.EventManagement
{
	public class UIChangeEvent : GameEvent
	{
		private UI_LAYOUT layout;

		public UI_LAYOUT Layout
		{
			get
			{
				return this.layout;
			}
		}

		public UIChangeEvent(UI_LAYOUT layout)
		{
			this.layout = layout;
		}
	}
}
