using System;
using Common.ObjectManager;
using Common.Tracking;

namespace Tutorial
{
	/// <summary>
	/// A funnel step a tutorial view reports when its step is reached.
	/// </summary>
	[Serializable]
	public class FunnelTrackingEvent
	{
		/// <summary>Reports nothing.</summary>
		public static readonly FunnelTrackingEvent NOTHING = new FunnelTrackingEvent();

		public Funnel funnel = Funnel.None;
		public FunnelEvent funnelEvent;

		/// <summary>
		/// Reports the step through the tutorial manager; with no funnel set nothing is reported.
		/// </summary>
		public void Trigger()
		{
			if (funnel != Funnel.None)
			{
				ObjectManagerHub.Instance.TutorialManager.TrackFunnelEvent(funnel, funnelEvent);
			}
		}
	}
}
