using System;
using System.Collections.Generic;

namespace Common.Tracking
{
	/// <summary>
	/// The game's tracker: Tapjoy's events, and each funnel step, purchase, user label, tutorial
	/// step and session call handed on to the other trackers too (Facebook, MAT). Config names
	/// each funnel event for each of those services.
	/// </summary>
	public class TrackerRouter : TapjoyIntegration, ITrackerBase
	{
		public const string FacebookEventNameKey = "facebook";
		public const string MATEventNameKey = "mat";

		/// <summary>
		/// Every funnel event, named for each service as Tapjoy's funnel steps name it.
		/// </summary>
		public static readonly Dictionary<FunnelEvent, Dictionary<string, string>> Config = CreateConfig();

		private readonly List<ITrackerBase> trackers = new List<ITrackerBase>();

		public TrackerRouter()
		{
			trackers.Add(new FacebookTracker());
			trackers.Add(new MATTracker());
		}

		private static Dictionary<FunnelEvent, Dictionary<string, string>> CreateConfig()
		{
			Dictionary<FunnelEvent, Dictionary<string, string>> config = new Dictionary<FunnelEvent, Dictionary<string, string>>();
			foreach (FunnelEvent funnelEvent in Enum.GetValues(typeof(FunnelEvent)))
			{
				string name = TrackerUtil.BuildEventKey(funnelEvent);
				config[funnelEvent] = new Dictionary<string, string> { { FacebookEventNameKey, name }, { MATEventNameKey, name } };
			}
			return config;
		}

		public new void FlushEvents()
		{
			base.FlushEvents();
			trackers.ForEach(tracker => tracker.FlushEvents());
		}

		public new void ResetSession()
		{
			base.ResetSession();
			trackers.ForEach(tracker => tracker.ResetSession());
		}

		public new void TrackFunnelStep(Funnel funnel, FunnelEvent step, string variant = null)
		{
			base.TrackFunnelStep(funnel, step, variant);
			trackers.ForEach(tracker => tracker.TrackFunnelStep(funnel, step, variant));
		}

		public new void TrackValueEvent(string storeName, string transactionId, double amount, int value, string currency)
		{
			base.TrackValueEvent(storeName, transactionId, amount, value, currency);
			trackers.ForEach(tracker => tracker.TrackValueEvent(storeName, transactionId, amount, value, currency));
		}

		public new void TrackLabel(string message)
		{
			base.TrackLabel(message);
			trackers.ForEach(tracker => tracker.TrackLabel(message));
		}

		public new void SetTrackingEnabled(bool active)
		{
			base.SetTrackingEnabled(active);
			trackers.ForEach(tracker => tracker.SetTrackingEnabled(active));
		}

		public new void TrackTutorialStep(int step)
		{
			base.TrackTutorialStep(step);
			trackers.ForEach(tracker => tracker.TrackTutorialStep(step));
		}
	}
}
