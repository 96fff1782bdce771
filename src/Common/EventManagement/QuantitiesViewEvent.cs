/*
 * Pairs a quantities-view event type with the QuantitiesView it concerns; the view is set once in
 * the constructor and exposed read-only through View.
 */
using Common.EventManagement;
using Common.UI.Elements;

namespace Common.EventManagement
{
	public class QuantitiesViewEvent : GameEventWithType<QuantitiesViewEventType>
	{
		private QuantitiesView view;

		public QuantitiesView View
		{
			get
			{
				return this.view;
			}
		}

		public QuantitiesViewEvent(QuantitiesViewEventType eventType, QuantitiesView view) : base(eventType)
		{
			this.view = view;
		}
	}
}
