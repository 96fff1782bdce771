/*
 * Sends tracking events to the Facebook service through the shared NPAccount. The player id set by
 * TrackLabel, plus the player's Facebook tracking id when there is one, is attached to every
 * funnel, purchase and tutorial event. Each submission is also written to the tracking log.
 */
namespace Common.Tracking
{
    using System;
    using System.Collections.Generic;
    using Common.ObjectManager;
    using Common.Util;
    using WELVIVIK;

    public class FacebookTracker : ITrackerBase
    {
        NPAccount _account;

        private string UserId = (Helpers.StringTable.GetString2(30794));
        /// <summary>
        /// Takes the shared NPAccount instance and clears any events already queued on it before
        /// this tracker submits its own.
        /// </summary>
        public FacebookTracker()
        {
            _account = NPAccount.Instance;
            _account.ClearEvents();

            Logger.Log(Helpers.StringTable.GetString2(30825), LoggerCategory.TRACKING);
        }

        public void FlushEvents()
        {
        }

        public void ResetSession()
        {
        }

        public void TrackLabel(string newUserId)
        {
            // UserId is read from the current player, so events sent before this call carry the
            // default value from the string table.
            UserId = ObjectManagerHub.Instance.Player.GetId();

            Logger.Log(String.Format(Helpers.StringTable.GetString2(30418), UserId), LoggerCategory.TRACKING);
        }

        /// <summary>
        /// Only disabling has an effect, dropping queued events; passing true leaves the account
        /// unchanged.
        /// </summary>
        public void SetTrackingEnabled(bool flag)
        {
            if (!flag)
            {
                _account.ClearEvents();

                Logger.Log(Helpers.StringTable.GetString2(30455), LoggerCategory.TRACKING);
            }
        }

        public void TrackFunnelStep(Funnel funnelType, FunnelEvent funnelEvent, string extraData = null)
        {
            // The event name comes from TrackerRouter.Config, indexed first by funnel event and
            // then by the Facebook key.
            string eventName = TrackerRouter.Config[funnelEvent][TrackerRouter.FacebookEventNameKey];
            Dictionary<string, string> parameters = new Dictionary<string, string>()
            {
                { Helpers.StringTable.GetString2(30506), UserId }
            };
            AddExtraEventParams(ref parameters);

            _account.SubmitEvent(eventName, parameters);
            Logger.Log(String.Format(Helpers.StringTable.GetString2(30521), eventName, UserId), LoggerCategory.TRACKING);
        }

        public void TrackValueEvent(string storeProductName, string currencyCode, double itemAmount, int itemIap, string venderProductID)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters[Helpers.StringTable.GetString2(30506)] = UserId;
            parameters[Helpers.StringTable.GetString2(30586)] = storeProductName;
            parameters[Helpers.StringTable.GetString2(30603)] = storeProductName;
            AddExtraEventParams(ref parameters);

            // Submitted as a timed event carrying the amount and vendor product id alongside the
            // parameters built above.
            _account.SubmitTimedEvent(itemAmount, venderProductID, parameters);
            Logger.Log(string.Format(Helpers.StringTable.GetString2(30626), storeProductName, venderProductID, itemAmount), LoggerCategory.TRACKING);
        }

        public void TrackTutorialStep(int levelAchieved)
        {
            // Only level 10 produces an event, named by appending the level to a fixed prefix, so
            // the name ends in 10; other levels are ignored.
            switch (levelAchieved)
            {
                case 10:
                    //	setup event conditions/properties
                    Dictionary<string, string> parameters = new Dictionary<string, string>()
                    {
                        { Helpers.StringTable.GetString2(30506), UserId }
                    };
                    AddExtraEventParams(ref parameters);

                    //	log the event
                    _account.SubmitEvent(string.Concat(Helpers.StringTable.GetString2(30687), levelAchieved), parameters);
                    Logger.Log(string.Format(Helpers.StringTable.GetString2(30714), levelAchieved, UserId), LoggerCategory.TRACKING);
                    break;
            }
        }

        /// <summary>
        /// Adds the player's Facebook tracking id only when it is not null, leaving the parameters
        /// as built otherwise.
        /// </summary>
        private void AddExtraEventParams(ref Dictionary<string, string> parameters)
        {
            if (ObjectManagerHub.Instance.Player.FBTrackingID != null)
            {
                parameters.Add(Helpers.StringTable.GetString2(30779), ObjectManagerHub.Instance.Player.FBTrackingID);
            }
        }
    }
}
