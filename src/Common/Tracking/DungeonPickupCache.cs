using System;
using System.Collections.Generic;
using Common.ObjectManager;
using Common.Util;

namespace Common.Tracking
{
    /**
	 * @brief Used to store data about the dungeon while the player is playing inside of the dungeon.
	 *
	 * Records pickups and floors for dungeon floor completion data.
	 */
    sealed internal class DungeonPickupCache
    {
        /// <summary>
        /// Lives only while solo play is active. Reset drops it, and Instance builds a fresh one on
        /// next access.
        /// </summary>
        private static DungeonPickupCache _instance;
        private int _dungeonCDataStoredHash;

        private int _goldPickedUp;

        private int _experiencePickedUp;

        //	elemental stamina that was picked up
        private Dictionary<int, int> _elementStaminaPickedUp = new Dictionary<int, int>();

        //	elemental stamina that was dropped (magnet pickups)
        private Dictionary<int, int> _elementStaminaDropped = new Dictionary<int, int>();

        //	other pickups that were collected
        private List<string> _otherPickupsPickedUp = new List<string>();

        private DungeonPickupCache()
        {
        }

        /// <summary>
        /// These static readers never create the cache. With no instance they give 0 for the
        /// counters and null for the collections.
        /// </summary>
        public static int GoldPickedUp { get { return _instance != null ? _instance._goldPickedUp : 0; } }
        public static int ExperiencePickedUp { get { return _instance != null ? _instance._experiencePickedUp : 0; } }
        public static Dictionary<int, int> PickedUpElements { get { if (_instance != null) { return _instance._elementStaminaPickedUp; } else { return null; } } }
        public static Dictionary<int, int> DroppedElements { get { if (_instance != null) { return _instance._elementStaminaDropped; } else { return null; } } }
        public static List<string> OtherPickups { get { if (_instance != null) { return _instance._otherPickupsPickedUp; } else { return null; } } }
        public static bool DungeonPickupCacheExists { get { return (_instance != null); } }
        public static DungeonPickupCache Instance
        {
            get
            {
                // Outside solo play no cache is handed out, so callers must expect null here.
                if (!ObjectManagerHub.Instance.currentActivity.HasDungeon())
                {
                    return null;
                }

                if (_instance == null)
                {
                    _instance = new DungeonPickupCache();
                }
                return _instance;
            }
        }

        /**
		 * Cancels the current DungeonPickupCache and prevents data from being recorded or processed.
		 */
        public static void Reset()
        {
            _instance = null;
        }

        /**
		 * Stores the current floor hash and clears the recorded pickups.
		 */
        public void BeginTracking()
        {
            // Pickups count only while the player's floor hash matches this stored value. Changing
            // floors stops recording until BeginTracking runs again.
            _dungeonCDataStoredHash = ObjectManagerHub.Instance.currentActivity.mDungeon.DungeonStats.FloorHash();
            Logger.Log(String.Format(Helpers.StringTable.GetString2(29856), _dungeonCDataStoredHash), LoggerCategory.TRACKING);
            _goldPickedUp = 0;
            _experiencePickedUp = 0;
            // The collections are replaced rather than cleared. References taken earlier through
            // PickedUpElements, DroppedElements or OtherPickups keep the previous floor's data.
            _elementStaminaPickedUp = new Dictionary<int, int>();
            _elementStaminaDropped = new Dictionary<int, int>();
            _otherPickupsPickedUp = new List<string>();
        }

        public void AddGold(int num)
        {
            if (IsTrackingActive())
            {
                Logger.Log(String.Format(Helpers.StringTable.GetString2(29957), num), LoggerCategory.TRACKING);
                _goldPickedUp += num;
            }
        }

        public void AddExperience(int num)
        {
            if (IsTrackingActive())
            {
                Logger.Log(String.Format(Helpers.StringTable.GetString2(30032), num), LoggerCategory.TRACKING);
                _experiencePickedUp += num;
            }
        }

        /**
		 * Adds to the elemental stamina picked up.
		 */
        public void AddItemCount(int elementId, int num)
        {
            if (IsTrackingActive())
            {
                // Sums per element id. For example, 5 already stored for id 3 plus 2 gives 7. A
                // missing key starts from 0.
                _elementStaminaPickedUp[elementId] = (_elementStaminaPickedUp.ContainsKey(elementId) ? _elementStaminaPickedUp[elementId] : 0) + num;
            }
        }

        /**
		 * Adds to the "other" category of collected items.
		 */
        public void LogPickup(string itemName)
        {
            if (IsTrackingActive())
            {
                // Duplicates are kept, so collecting the same item twice adds two entries.
                _otherPickupsPickedUp.Add(itemName);
            }
        }

        /**
		 * Adds to the number of elemental stamina details that were picked up from the magnet.
		 */
        public void AddRewardCount(int instanceId, int num)
        {
            if (IsTrackingActive())
            {
                Logger.Log(String.Format(Helpers.StringTable.GetString2(30105), ObjectManagerHub.Instance.Static.ItemFactory.GetBlueprint(instanceId).idString), LoggerCategory.TRACKING);
                // Kept apart from picked-up stamina so magnet drops can be reported separately.
                _elementStaminaDropped[instanceId] = (_elementStaminaDropped.ContainsKey(instanceId) ? _elementStaminaDropped[instanceId] : 0) + num;
            }
        }

        /**
		 * Determines if pickups should be recorded for the current floor.
		 */
        public bool IsTrackingActive()
        {
            // True only when playing solo on the floor stored by BeginTracking. Otherwise a
            // warning is logged and nothing is recorded.
            if (ObjectManagerHub.Instance.currentActivity.HasDungeon())
            {
                if (ObjectManagerHub.Instance.currentActivity.mDungeon.DungeonStats.FloorHash() == _dungeonCDataStoredHash)
                {
                    return true;
                }
            }
            if (!ObjectManagerHub.Instance.currentActivity.HasDungeon())
            {
                Logger.LogWarning(Helpers.StringTable.GetString2(30190), LoggerCategory.NO_CATEGORY);
                return false;
            }
            Logger.LogWarning(String.Format(Helpers.StringTable.GetString2(30257), _dungeonCDataStoredHash, ObjectManagerHub.Instance.currentActivity.mDungeon.DungeonStats.FloorHash()), LoggerCategory.NO_CATEGORY);
            return false;
        }
    }
}
