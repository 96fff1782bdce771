/*
 * Reports sessions, funnel steps, purchases and tutorial milestones to the MAT SDK through static
 * MATBinding calls. The constructor initializes the SDK with two string-table values and starts
 * measuring a session at once.
 */
namespace Common.Tracking
{
    using System;
    using Common.ObjectManager;
    using Common.Util;
    using MATSDK;

    public class MATTracker : ITrackerBase
    {
        public MATTracker()
        {
            MATBinding.Init((Helpers.StringTable.GetString2(31048)), (Helpers.StringTable.GetString2(31061)));
            MATBinding.MeasureSession();

            Logger.Log(Helpers.StringTable.GetString2(31126), LoggerCategory.TRACKING);
        }

        public void FlushEvents()
        {
        }

        public void ResetSession()
        {
        }

        public void TrackLabel(string newUserId)
        {
            // Sets the SDK user id from the current player.
            MATBinding.SetUserId((ObjectManagerHub.Instance.Player.GetId()));
        }

        /// <summary>
        /// Enabling starts a new measured session; disabling does nothing here.
        /// </summary>
        public void SetTrackingEnabled(bool flag)
        {
            if (flag)
            {
                MATBinding.MeasureSession();

                Logger.Log(Helpers.StringTable.GetString2(30856), LoggerCategory.TRACKING);
            }
        }

        public void TrackFunnelStep(Funnel funnelType, FunnelEvent funnelEvent, string extraData = null)
        {
            // Uses the same config lookup as the Facebook tracker but under the MAT key, so one
            // funnel event can map to a separate name for each service.
            string behEvent = TrackerRouter.Config[funnelEvent][TrackerRouter.MATEventNameKey];
            MATBinding.MeasureEvent(behEvent);

            Logger.Log(String.Format(Helpers.StringTable.GetString2(30917), behEvent), LoggerCategory.TRACKING);
        }

        public void TrackValueEvent(string storeProductName, string currencyCode, double itemAmount, int itemIAP, string venderProductD)
        {
            string eventName = (Helpers.StringTable.GetString2(30964));
            // Builds one event holding a single item whose amount also becomes the event revenue,
            // so an amount of 4.99 appears both on the item and as the revenue.
            MATEvent eventBuilder = new MATEvent(eventName);
            MATItem[] items = new MATItem[1];
            items[0] = new MATItem
            {
                Name = storeProductName,
                Amount = itemAmount
            };
            eventBuilder.items = items;
            eventBuilder.revenue = itemAmount;
            eventBuilder.Currency = venderProductD;
            MATBinding.MeasureEvent(eventBuilder);
        }

        public void TrackTutorialStep(int levelAchieved)
        {
            switch (levelAchieved)
            {
                case 10:
                    // Uses the same prefix as the Facebook tracker, so both services receive the
                    // same event name for level 10; other levels are skipped.
                    MATBinding.MeasureEvent(string.Concat(Helpers.StringTable.GetString2(30687), levelAchieved));
                    Logger.Log(string.Concat(Helpers.StringTable.GetString2(30981), levelAchieved), LoggerCategory.TRACKING);
                    break;
            }
        }
    }
}
