/*
 * Drives Tapjoy placements for the game. Once the SDK is connected, it creates one TJPlacement per
 * BannerPlacement value and requests content for each. It listens for level-ups, skill unlocks,
 * gem and orb upgrades and dungeon points to choose which placement to show. ShowBanner lets only
 * one placement hold _showingPlacement at a time: other ready placements wait in _requestQueue,
 * and placements without ready content are passed over as if already closed. A dismissal clears
 * that slot, runs the placement's close callbacks, then advances the active BannerSequence or
 * drains one queued request. Shutdown removes every subscription that the constructor and
 * EnsureConnected add.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Common.Util;
using Common.ObjectManager;
using Common.EventManagement;
using Common.Dungeon;
using Common.Store;
using Tutorial;
using Helpers;

using TapjoyUnity;

using Logger = Common.Util.Logger;

namespace Common.Banner
{
	public partial class TapjoyBannerManager : BannerManager
	{
		private static string TAPJOY_PARTNER_ID = "YOUR_TAPJOY_PARTNER_ID";
		private static string TAPJOY_PARTNER_SECRET_KEY = "YOUR_TAPJOY_PARTNER_SECRET_KEY";
		private static string TAPJOY_SDK_KEY = "YOUR_TAPJOY_SDK_KEY";
		
		/// <summary>
		/// Stays null until EnsureConnected finds the SDK connected; after setup, every
		/// BannerPlacement value except None has an entry, keyed by the enum and named by its
		/// ToString().
		/// </summary>
		private Dictionary<BannerPlacement, TJPlacement> _placementsByName;
		
		/// <summary>
		/// True only between a completed EnsureConnected setup and Shutdown; ShowBanner refuses to
		/// look up placements while it is false.
		/// </summary>
		private bool hasSetupHandlers = false;
	
		/// <summary>
		/// The single display slot. While it is non-null, other ready placements are queued rather
		/// than shown over it.
		/// </summary>
		private TJPlacement _showingPlacement = null;
		
		/// <summary>
		/// Multicast close callbacks per placement; RunOnBannerDidClosed invokes them once and then
		/// sets the entry to null rather than removing the key.
		/// </summary>
		private Dictionary<BannerPlacement, Action> _onDidCloseBannersByPlacement = new Dictionary<BannerPlacement, Action>();
		/// <summary>
		/// At most one pending retry per placement, stored when content is available but not ready;
		/// a later assignment for the same placement replaces the earlier one.
		/// </summary>
		private Dictionary<BannerPlacement, Action> _onDidShowBannersByPlacement = new Dictionary<BannerPlacement, Action>();
		
		/// <summary>
		/// Keys must match the reached level exactly, so level 10 shows ReachedLevel_10 while level
		/// 11 shows nothing.
		/// </summary>
		private Dictionary<int, BannerPlacement> _levelToBannerMap = new Dictionary<int, BannerPlacement>() {
			{ 4, BannerPlacement.ReachedLevel_4 }, 
			{ 6, BannerPlacement.ReachedLevel_6 }, 
			{ 7, BannerPlacement.ReachedLevel_7 }, 
			{ 10, BannerPlacement.ReachedLevel_10 }, 
			{ 15, BannerPlacement.ReachedLevel_15 }, 
			{ 20, BannerPlacement.ReachedLevel_20 }, 
			{ 25, BannerPlacement.ReachedLevel_25 },
			{ 30, BannerPlacement.ReachedLevel_30 },
		};
		
		/// <summary>
		/// Keyed by the running count of skill unlocks kept in PlayerPrefs; counts between or above
		/// the keys show nothing.
		/// </summary>
		private Dictionary<int, BannerPlacement> _skillBookCountToBannerMap = new Dictionary<int, BannerPlacement>() {
			{ 1, BannerPlacement.UpgradedSkillbook_1 }, 
			{ 3, BannerPlacement.UpgradedSkillbook_3 }, 
			{ 5, BannerPlacement.UpgradedSkillbook_5 }, 
			{ 10, BannerPlacement.UpgradedSkillbook_10 }, 
			{ 15, BannerPlacement.UpgradedSkillbook_15 }, 
			{ 30, BannerPlacement.UpgradedSkillbook_30 },
		};
		
		/// <summary>
		/// Keyed by the running count of orb upgrades kept in PlayerPrefs, matched exactly as in
		/// the skill book map.
		/// </summary>
		private Dictionary<int, BannerPlacement> _orbCountToBannerMap = new Dictionary<int, BannerPlacement>() {
			{ 1, BannerPlacement.UsedOrb_1 }, 
			{ 3, BannerPlacement.UsedOrb_3 }, 
			{ 5, BannerPlacement.UsedOrb_5 }, 
			{ 10, BannerPlacement.UsedOrb_10 }, 
			{ 15, BannerPlacement.UsedOrb_15 }, 
			{ 30, BannerPlacement.UsedOrb_30 },
		};
		
		/// <summary>
		/// Keyed by the running count of gem upgrades kept in PlayerPrefs, matched exactly as in
		/// the skill book map.
		/// </summary>
		private Dictionary<int, BannerPlacement> _gemCountToBannerMap = new Dictionary<int, BannerPlacement>() {
			{ 1, BannerPlacement.UsedGem_1 }, 
			{ 3, BannerPlacement.UsedGem_3 }, 
			{ 5, BannerPlacement.UsedGem_5 }, 
			{ 10, BannerPlacement.UsedGem_10 }, 
			{ 15, BannerPlacement.UsedGem_15 }, 
			{ 30, BannerPlacement.UsedGem_30 },
		};
		
		/// <summary>
		/// Two-level lookup, first by difficulty and then by point number; for example, (Hard,
		/// 2050) resolves to HardVault_6, and any pair not listed shows nothing.
		/// </summary>
		private Dictionary<DungeonDifficulty, Dictionary<int, BannerPlacement>> _dungeonLevelToBannerMap = new Dictionary<DungeonDifficulty, Dictionary<int, BannerPlacement>>() {
			{ DungeonDifficulty.Normal, new Dictionary<int, BannerPlacement>() {
				{ 1020, BannerPlacement.NormalCrypt_3 }, 
				{ 1050, BannerPlacement.NormalCrypt_6 }, 
				{ 1080, BannerPlacement.NormalCrypt_9 }, 
				{ 2020, BannerPlacement.NormalVault_3 }, 
				{ 2050, BannerPlacement.NormalVault_6 }, 
				{ 2080, BannerPlacement.NormalVault_9 }, 
				{ 3020, BannerPlacement.NormalSwamp_3 }, 
				{ 3050, BannerPlacement.NormalSwamp_6 }, 
				{ 3080, BannerPlacement.NormalSwamp_9 }, 
				{ 4020, BannerPlacement.NormalMagma_3 },
				{ 4050, BannerPlacement.NormalMagma_6 },
				{ 4080, BannerPlacement.NormalMagma_9 },
				{ 5020, BannerPlacement.NormalForest_3 }, 
				{ 5050, BannerPlacement.NormalForest_6 }, 
				{ 5080, BannerPlacement.NormalForest_9 }, 
				{ 6020, BannerPlacement.NormalIce_3 }, 
				{ 6050, BannerPlacement.NormalIce_6 }, 
				{ 6080, BannerPlacement.NormalIce_9 }, 
			}}, 
			{ DungeonDifficulty.Tough, new Dictionary<int, BannerPlacement>() {
				{ 1020, BannerPlacement.ToughCrypt_3 }, 
				{ 1050, BannerPlacement.ToughCrypt_6 }, 
				{ 1080, BannerPlacement.ToughCrypt_9 }, 
				{ 2020, BannerPlacement.ToughVault_3 }, 
				{ 2050, BannerPlacement.ToughVault_6 }, 
				{ 2080, BannerPlacement.ToughVault_9 }, 
				{ 3020, BannerPlacement.ToughSwamp_3 }, 
				{ 3050, BannerPlacement.ToughSwamp_6 }, 
				{ 3080, BannerPlacement.ToughSwamp_9 }, 
				{ 4020, BannerPlacement.ToughMagma_3 },
				{ 4050, BannerPlacement.ToughMagma_6 },
				{ 4080, BannerPlacement.ToughMagma_9 },
				{ 5020, BannerPlacement.ToughForest_3 }, 
				{ 5050, BannerPlacement.ToughForest_6 }, 
				{ 5080, BannerPlacement.ToughForest_9 }, 
				{ 6020, BannerPlacement.ToughIce_3 }, 
				{ 6050, BannerPlacement.ToughIce_6 }, 
				{ 6080, BannerPlacement.ToughIce_9 }, 
			}}, 
			{ DungeonDifficulty.Hard, new Dictionary<int, BannerPlacement>() {
				{ 1020, BannerPlacement.HardCrypt_3 }, 
				{ 1050, BannerPlacement.HardCrypt_6 }, 
				{ 1080, BannerPlacement.HardCrypt_9 }, 
				{ 2020, BannerPlacement.HardVault_3 }, 
				{ 2050, BannerPlacement.HardVault_6 }, 
				{ 2080, BannerPlacement.HardVault_9 }, 
				{ 3020, BannerPlacement.HardSwamp_3 }, 
				{ 3050, BannerPlacement.HardSwamp_6 }, 
				{ 3080, BannerPlacement.HardSwamp_9 }, 
				{ 4020, BannerPlacement.HardMagma_3 },
				{ 4050, BannerPlacement.HardMagma_6 },
				{ 4080, BannerPlacement.HardMagma_9 },
				{ 5020, BannerPlacement.HardForest_3 }, 
				{ 5050, BannerPlacement.HardForest_6 }, 
				{ 5080, BannerPlacement.HardForest_9 }, 
				{ 6020, BannerPlacement.HardIce_3 }, 
				{ 6050, BannerPlacement.HardIce_6 }, 
				{ 6080, BannerPlacement.HardIce_9 }, 
			}}, 
			{ DungeonDifficulty.Brutal, new Dictionary<int, BannerPlacement>() {
				{ 1020, BannerPlacement.BrutalCrypt_3 }, 
				{ 1050, BannerPlacement.BrutalCrypt_6 }, 
				{ 1080, BannerPlacement.BrutalCrypt_9 }, 
				{ 2020, BannerPlacement.BrutalVault_3 }, 
				{ 2050, BannerPlacement.BrutalVault_6 }, 
				{ 2080, BannerPlacement.BrutalVault_9 }, 
				{ 3020, BannerPlacement.BrutalSwamp_3 }, 
				{ 3050, BannerPlacement.BrutalSwamp_6 }, 
				{ 3080, BannerPlacement.BrutalSwamp_9 }, 
				{ 4020, BannerPlacement.BrutalMagma_3 },
				{ 4050, BannerPlacement.BrutalMagma_6 },
				{ 4080, BannerPlacement.BrutalMagma_9 },
				{ 5020, BannerPlacement.BrutalForest_3 }, 
				{ 5050, BannerPlacement.BrutalForest_6 }, 
				{ 5080, BannerPlacement.BrutalForest_9 }, 
				{ 6020, BannerPlacement.BrutalIce_3 }, 
				{ 6050, BannerPlacement.BrutalIce_6 }, 
				{ 6080, BannerPlacement.BrutalIce_9 }, 
			}}, 
			{ DungeonDifficulty.Nightmare, new Dictionary<int, BannerPlacement>() {
				{ 1020, BannerPlacement.NightmareCrypt_3 }, 
				{ 1050, BannerPlacement.NightmareCrypt_6 }, 
				{ 1080, BannerPlacement.NightmareCrypt_9 }, 
				{ 2020, BannerPlacement.NightmareVault_3 }, 
				{ 2050, BannerPlacement.NightmareVault_6 }, 
				{ 2080, BannerPlacement.NightmareVault_9 }, 
				{ 3020, BannerPlacement.NightmareSwamp_3 }, 
				{ 3050, BannerPlacement.NightmareSwamp_6 }, 
				{ 3080, BannerPlacement.NightmareSwamp_9 }, 
				{ 4020, BannerPlacement.NightmareMagma_3 },
				{ 4050, BannerPlacement.NightmareMagma_6 },
				{ 4080, BannerPlacement.NightmareMagma_9 },
				{ 5020, BannerPlacement.NightmareForest_3 }, 
				{ 5050, BannerPlacement.NightmareForest_6 }, 
				{ 5080, BannerPlacement.NightmareForest_9 }, 
				{ 6020, BannerPlacement.NightmareIce_3 }, 
				{ 6050, BannerPlacement.NightmareIce_6 }, 
				{ 6080, BannerPlacement.NightmareIce_9 }, 
			}}, 
			{ DungeonDifficulty.Insane, new Dictionary<int, BannerPlacement>() {
				{ 1020, BannerPlacement.InsaneCrypt_3 }, 
				{ 1050, BannerPlacement.InsaneCrypt_6 }, 
				{ 1080, BannerPlacement.InsaneCrypt_9 }, 
				{ 2020, BannerPlacement.InsaneVault_3 }, 
				{ 2050, BannerPlacement.InsaneVault_6 }, 
				{ 2080, BannerPlacement.InsaneVault_9 }, 
				{ 3020, BannerPlacement.InsaneSwamp_3 }, 
				{ 3050, BannerPlacement.InsaneSwamp_6 }, 
				{ 3080, BannerPlacement.InsaneSwamp_9 }, 
				{ 4020, BannerPlacement.InsaneMagma_3 },
				{ 4050, BannerPlacement.InsaneMagma_6 },
				{ 4080, BannerPlacement.InsaneMagma_9 },
				{ 5020, BannerPlacement.InsaneForest_3 }, 
				{ 5050, BannerPlacement.InsaneForest_6 }, 
				{ 5080, BannerPlacement.InsaneForest_9 }, 
				{ 6020, BannerPlacement.InsaneIce_3 }, 
				{ 6050, BannerPlacement.InsaneIce_6 }, 
				{ 6080, BannerPlacement.InsaneIce_9 }, 
			}}, 
			{ DungeonDifficulty.Hell, new Dictionary<int, BannerPlacement>() {
				{ 1020, BannerPlacement.HellCrypt_3 }, 
				{ 1050, BannerPlacement.HellCrypt_6 }, 
				{ 1080, BannerPlacement.HellCrypt_9 }, 
				{ 2020, BannerPlacement.HellVault_3 }, 
				{ 2050, BannerPlacement.HellVault_6 }, 
				{ 2080, BannerPlacement.HellVault_9 }, 
				{ 3020, BannerPlacement.HellSwamp_3 }, 
				{ 3050, BannerPlacement.HellSwamp_6 }, 
				{ 3080, BannerPlacement.HellSwamp_9 }, 
				{ 4020, BannerPlacement.HellMagma_3 },
				{ 4050, BannerPlacement.HellMagma_6 },
				{ 4080, BannerPlacement.HellMagma_9 },
				{ 5020, BannerPlacement.HellForest_3 }, 
				{ 5050, BannerPlacement.HellForest_6 }, 
				{ 5080, BannerPlacement.HellForest_9 }, 
				{ 6020, BannerPlacement.HellIce_3 }, 
				{ 6050, BannerPlacement.HellIce_6 }, 
				{ 6080, BannerPlacement.HellIce_9 }, 
			}}
		};
		
		/// <summary>
		/// Names of placements whose content has reported ready and that have not been passed to
		/// ShowBanner since; IsPlacementLoaded reads it.
		/// </summary>
		private HashSet<string> _availablePlacements = new HashSet<string>();
		
		/// <summary>
		/// FIFO of deferred ShowBanner calls; OnPlacementContentDismissed runs at most one per
		/// dismissal, and only when no sequence claims the dismissed placement.
		/// </summary>
		private Queue<Action> _requestQueue = new Queue<Action>();
		
		/// <summary>
		/// Active sequences in the order they were started; a sequence leaves the list once
		/// GetNextPlacement returns null.
		/// </summary>
		private List<BannerSequence> _bannerSequences = new List<BannerSequence>();
		
		public TapjoyBannerManager()
		{
			Logger.Log("Starting TapjoyBannerManager", LoggerCategory.BANNER);
			
			// The TJPlacement events are static, so these subscriptions outlive the instance until
			// Shutdown removes them; they are added before EnsureConnected so that replies to its
			// RequestContent calls are caught.
			TJPlacement.OnRequestSuccess += this.HandlePlacementRequestSuccess;
			TJPlacement.OnRequestFailure += this.HandlePlacementRequestFailure;
			TJPlacement.OnContentReady += this.HandleContentReady;
			TJPlacement.OnContentShow += this.HandleContentShow;
			TJPlacement.OnContentDismiss += this.HandleContentDismiss;
			TJPlacement.OnPurchaseRequest += this.HandlePurchaseRequest;
			TJPlacement.OnRewardRequest += this.HandleRewardRequest;
			
			EnsureConnected();
		}
		
		public void EnsureConnected()
		{
			// Setup runs once: later calls, including OnConnectSuccess firing again, fall through
			// to the warning branch below.
			if (!hasSetupHandlers && Tapjoy.IsConnected) {
				SetPayingUserStatusPerAttributionTimeline();
				Logger.Log("Setting up Tapjoy event handlers", LoggerCategory.BANNER);
				
				ObjectManagerHub.Instance.PlayerProgression.Dispatcher.AddListener<PlayerProgressionEvent>(OnLevelUpEventReceived);
				ObjectManagerHub.Instance.SkillManager.Dispatcher.AddListener<SkillEvent>(OnSkillEventReceived);
				Events.Instance.AddListener<ItemUpgraded>(OnItemUpgradedEventReceived);
				
				// Runs after the listeners are attached, so the level Tapjoy receives is the one
				// current at connect time.
				AssignTapjoyAttributionUserStatus();
				
				// Each placement is created and asked for its content once the SDK is connected.
				_placementsByName = new Dictionary<BannerPlacement, TJPlacement>();
				foreach (BannerPlacement value in Enum.GetValues(typeof(BannerPlacement))) {
					if (value != BannerPlacement.None) {
						_placementsByName[value] = TJPlacement.CreatePlacement(value.ToString());
						_placementsByName[value].RequestContent();
					}
				}
				
				// Set before the launch sequence starts, because ShowBanner does nothing but log
				// and return while this flag is false.
				hasSetupHandlers = true;
				Logger.Log("Connected Tapjoy placements", LoggerCategory.BANNER);
				// Started on every completed setup with no close callback; ShowSequence shows
				// AppLaunch1 first and advances through the rest on each dismissal.
				ShowSequence(new List<BannerPlacement>() { BannerPlacement.AppLaunch1, BannerPlacement.AppLaunch2, BannerPlacement.AppLaunch3 }, null, false);
				
			} else if (!Tapjoy.IsConnected) {
				Logger.LogWarning("Waiting for Tapjoy to connect to setup placements", LoggerCategory.BANNER);
				// Reruns this method once the SDK connects, which then takes the setup branch
				// above.
				Tapjoy.OnConnectSuccess += EnsureConnected;
			} else if (hasSetupHandlers) {
				Logger.LogWarning("Connect called but placements and handlers are already setup", LoggerCategory.BANNER);
			}
			
		}
		
		public override void Shutdown()
		{
			TJPlacement.OnRequestSuccess -= this.HandlePlacementRequestSuccess;
			TJPlacement.OnRequestFailure -= this.HandlePlacementRequestFailure;
			TJPlacement.OnContentReady -= this.HandleContentReady;
			TJPlacement.OnContentShow -= this.HandleContentShow;
			TJPlacement.OnContentDismiss -= this.HandleContentDismiss;
			TJPlacement.OnPurchaseRequest -= this.HandlePurchaseRequest;
			TJPlacement.OnRewardRequest -= this.HandleRewardRequest;
			
			// Drops every external state listener, not only those this class added.
			this.OnBannerStateChanged = null;
			
			ObjectManagerHub.Instance.PlayerProgression.Dispatcher.RemoveListener<PlayerProgressionEvent>(OnLevelUpEventReceived);
			ObjectManagerHub.Instance.SkillManager.Dispatcher.RemoveListener<SkillEvent>(OnSkillEventReceived);
			Events.Instance.RemoveListener<ItemUpgraded>(OnItemUpgradedEventReceived);
			
			Tapjoy.OnConnectSuccess -= EnsureConnected;
			
			// Lets a later EnsureConnected call rebuild the placements and listeners.
			hasSetupHandlers = false;
			
			Logger.Log("Removed Tapjoy event handlers", LoggerCategory.BANNER);
		}	
			
		public void HandlePlacementRequestSuccess(TJPlacement placement) {
			Logger.Log(StringTable.GetString2(5322) + placement.GetName(), LoggerCategory.BANNER);
			Logger.Log(string.Format(StringTable.GetString2(5355), placement.GetName(), placement.IsContentAvailable()), LoggerCategory.BANNER);
			
			// Converts the placement name back to the enum; Enum.Parse throws for a name that is
			// not a BannerPlacement value.
			AvailableStateChanged(ParseBannerPlacement(placement.GetName()));
		}
		
		public void HandlePlacementRequestFailure(TJPlacement placement, string error) {
			Logger.Log(string.Format(StringTable.GetString2(5408), placement.GetName(), error), LoggerCategory.BANNER);
		}
		
		public void HandleContentReady(TJPlacement placement) {
			string placementName = placement.GetName();
			BannerPlacement placementValue = ParseBannerPlacement(placementName);
			Logger.Log(StringTable.GetString2(5471) + placementName, LoggerCategory.BANNER);
			
			// The set ignores duplicates, so repeated ready events for one placement leave a
			// single entry.
			if(!_availablePlacements.Contains(placementName)) {
				bool added = _availablePlacements.Add(placementName);
			}
			
			// Tells observers this placement is now loaded; AddUniqueBannerView sends the matching
			// false when the placement is shown.
			if(OnBannerStateChanged != null) {
				OnBannerStateChanged(ParseBannerPlacement(placementName), true);
			}
			
			// A retry stored by ShowBanner while content was only available. It is removed before
			// it runs, so the ShowBanner it calls can store a fresh retry if the content is still
			// not ready.
			if(_onDidShowBannersByPlacement.ContainsKey(placementValue)) {
				Action callback = _onDidShowBannersByPlacement[placementValue];
				bool success = _onDidShowBannersByPlacement.Remove(placementValue);
				
				callback();
			}
		}
		
		/// <summary>
		/// Shows nothing when the difficulty or the point number has no entry in the dungeon map.
		/// </summary>
		public override void ShowDungeonBanner(int pointNumber, DungeonDifficulty difficulty) {
			if (_dungeonLevelToBannerMap.ContainsKey(difficulty)) {
				if (_dungeonLevelToBannerMap[difficulty].ContainsKey(pointNumber)) {
					ShowBanner(_dungeonLevelToBannerMap[difficulty][pointNumber], null, false);
				}
			}
		}
		
		private void OnLevelUpEventReceived(PlayerProgressionEvent e) {
			if (_levelToBannerMap.ContainsKey(e.Level_Current)) {
				ShowBanner(_levelToBannerMap[e.Level_Current], null, false);
			}
		}
		
		private void OnSkillEventReceived(SkillEvent e) {
			if (e.Type == SKILL_EVENT_TYPE.UNLOCKED) {
				// Skill unlocks before the intro tutorial value reaches 60 are not counted at all,
				// so they never move the stored count.
				if (TutorialUtil.GetIntroTutorialValue() >= 60) {
					IncrementItemCountUntilBanner(StringTable.GetString2(5500), _skillBookCountToBannerMap);
				}
			}
		}
		
		private void OnItemUpgradedEventReceived(ItemUpgraded e) {
			
			if (e.Type == ItemUpgradedEventType.GEM) {
				
				IncrementItemCountUntilBanner(StringTable.GetString2(5547), _gemCountToBannerMap);
				
			} else if (e.Type == ItemUpgradedEventType.ORB) {
				
				IncrementItemCountUntilBanner(StringTable.GetString2(5576), _orbCountToBannerMap);
			}
			
		}
		
		/// <summary>
		/// Reads the stored count, adds one and saves it again, showing a banner when the new count
		/// is a key of the map. For example, a stored 2 becomes 3, which shows the …_3 placement
		/// and saves 3. Past the highest key, the count keeps growing with no banner.
		/// </summary>
		private void IncrementItemCountUntilBanner(string storageKey, Dictionary<int, BannerPlacement> placementMap) {
			int currentCount = GetItemCount(storageKey) + 1;
			
			if (placementMap.ContainsKey(currentCount)) {
				ShowBanner(placementMap[currentCount], null, false);
			}
			
			// Saved after the banner request, so the stored value always equals the number of
			// events counted so far.
			StoreItemCount(storageKey, currentCount);
		}
		
		private int GetItemCount(string storageKey) {
			// A missing key reads as 0, so the first counted event yields 1.
			return PlayerPrefsUtil.GetInt(storageKey, 0);
		}
		
		private void StoreItemCount(string storageKey, int count) {
			PlayerPrefsUtil.SetInt(storageKey, count);
		}
		
		private void AvailableStateChanged(BannerPlacement placement)
		{
			if (placement == BannerPlacement.None) {
				ShowBanner(placement, null, false);
			}
		}

		public void HandleContentShow(TJPlacement placement) {
			Logger.Log(StringTable.GetString2(5605) + placement.GetName(), LoggerCategory.BANNER);
		}
		
		public void HandleRewardRequest(TJPlacement placement, TJActionRequest request, string productId, int quantity) {
			Logger.Log(string.Format(StringTable.GetString2(5632), placement.GetName(), quantity, productId), LoggerCategory.BANNER);
		}
		
		/// <summary>
		/// Dismissal is what frees _showingPlacement and moves sequences and the queue forward.
		/// </summary>
		public void HandleContentDismiss(TJPlacement placement) {
			Logger.Log(StringTable.GetString2(5709) + placement.GetName(), LoggerCategory.BANNER);
			OnPlacementContentDismissed();
		}

		public void HandlePurchaseRequest(TJPlacement placement, TJActionRequest request, string productId) {
			Logger.Log(StringTable.GetString2(5742), LoggerCategory.BANNER);

			// The purchase needs a player, no store payment already in progress and a passing
			// StateChecker result; only then is the product looked up.
			if (ObjectManager.ObjectManagerHub.Instance.Player != null && !ObjectManager.ObjectManagerHub.Instance.StoreManager.IsStorePaymentRunning && StateChecker.Check(Application.platform, StringTable.GetString2(5789))) {
				StoreItem item = ObjectManagerHub.Instance.StoreManager.FindItem(productId);
				
				// The product must exist and also be among the store's currently available items;
				// otherwise the player sees an error pop-up instead of a purchase.
				if (item != null && ObjectManagerHub.Instance.StoreManager.GetAvailableItems().Contains(item)) {
					Logger.Log(string.Format(StringTable.GetString2(5794), placement.GetName(), productId), LoggerCategory.BANNER);
					ObjectManager.ObjectManagerHub.Instance.StoreManager.BuyItem(item);
					
				} else {
					HandleIapTimeError(placement);
				}
			} else {
				if (ObjectManager.ObjectManagerHub.Instance.Player != null) {
					Logger.Log(StringTable.GetString2(5863), LoggerCategory.BANNER);
				} else if (!ObjectManager.ObjectManagerHub.Instance.StoreManager.IsStorePaymentRunning) {
					Logger.Log(StringTable.GetString2(5942), LoggerCategory.BANNER);
				}
			}
		}
		
		private void HandleIapTimeError(TJPlacement placement) {
			// Shows a generic pop-up with a single OK button and no callback.
			GameObject dialog = PopUpUtil.ShowPopUp(StringTable.GetString2(6041), StringTable.GetString2(6090), null, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, Common.Util.PopUpUtil.ButtonType.Ok, true, true, null, 0);
		}
		
		/// <summary>
		/// Returns false only when a player exists and the preloader dialog is open; with no player
		/// it returns true.
		/// </summary>
		private bool IsNotLoadingOrInDungeonOrOnDopplers()
		{
			if (ObjectManager.ObjectManagerHub.Instance.Player != null && ObjectManager.ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.PRELOADER)) {
				return false;
			}
			
			return true;
		}
		
		private bool IsInMainMenu()
		{
			// True whenever DungeonUtil reports the current level is not a dungeon level.
			return !DungeonUtil.IsDungeonLevel();
		}
		
		/// <summary>
		/// Adds the callback to any already registered for this placement. An entry left null by
		/// RunOnBannerDidClosed also works, since += on a null delegate yields just the new
		/// callback.
		/// </summary>
		private void RequestBanner(BannerPlacement placement, Action didClose)
		{
			if (_onDidCloseBannersByPlacement.ContainsKey(placement)) {
				_onDidCloseBannersByPlacement[placement] += didClose;
			} else {
				_onDidCloseBannersByPlacement[placement] = didClose;
			}

		}
		
		/// <summary>
		/// Handles a placement whose content is not ready by treating it as shown and closed at
		/// once, so its close callbacks run and its sequence moves on.
		/// </summary>
		private void RequestBanner(TJPlacement placement)
		{
			// While another banner is on screen, its marker stays and the queue waits for its dismissal.
			if (_showingPlacement != null) {
				BannerPlacement placementValue = ParseBannerPlacement(placement.GetName());
				RunOnBannerDidClosed(placementValue);
				BannerSequence sequence = GetSequenceWithCurrentPlacement(placementValue);
				if (sequence != null) {
					TryToShowNextBannerInSequence(sequence);
				}
				return;
			}
			// Claims the slot only so that OnPlacementContentDismissed, which acts only on a
			// non-null slot, runs the normal close path for this placement.
			_showingPlacement = placement;
			OnPlacementContentDismissed();
		}
		
		private void OnPlacementContentDismissed()
		{
			// A dismissal with nothing in the slot is ignored.
			if (_showingPlacement != null) {
				BannerPlacement placementValue = ParseBannerPlacement(_showingPlacement.GetName());
			
				RunOnBannerDidClosed(placementValue);
			
				// Cleared before the next banner is tried, so the ShowBanner calls made below find
				// the slot free and can show at once.
				_showingPlacement = null;
			
				BannerSequence sequence = GetSequenceWithCurrentPlacement(placementValue);
				// A sequence takes priority over the queue: when one claims this placement, no
				// queued request is run on this dismissal.
				if (sequence != null) {
					TryToShowNextBannerInSequence(sequence);
				} else if (IsNotLoadingOrInDungeonOrOnDopplers()) {
					if (_requestQueue.Count > 0) {
						_requestQueue.Dequeue()();
					}
				}
			}
		}
		
		private void RunOnBannerDidClosed(BannerPlacement placementValue)
		{
			if (_onDidCloseBannersByPlacement.ContainsKey(placementValue) && _onDidCloseBannersByPlacement[placementValue] != null) {
				// Invoked and then nulled, so each registered callback runs once for each close.
				_onDidCloseBannersByPlacement[placementValue]();
				_onDidCloseBannersByPlacement[placementValue] = null;
			}
		}
		
		private BannerSequence GetSequenceWithCurrentPlacement(BannerPlacement placementValue)
		{
			// Returns the first sequence in start order that claims the placement, so two
			// sequences on the same placement advance one at a time.
			foreach (BannerSequence sequence in _bannerSequences) {
				if (sequence.PlacementIsInCurrentSequence(placementValue)) {
					return sequence;
				}
			}
				
			return null;
		}
		
		private void TryToShowNextBannerInSequence(BannerSequence sequence)
		{
			BannerPlacement? nextPlacement = sequence.GetNextPlacement();
			
			// A sequence with no next placement is removed here, which is the only place sequences
			// leave the list.
			if (nextPlacement == null) {
				_bannerSequences.Remove(sequence);
				return;
			}
			
			// GetValueOrDefault is safe because of the null check above. Placements with available
			// content go through ShowBanner; others are skipped via RequestBanner, which advances
			// the sequence again.
			if (_placementsByName[nextPlacement.GetValueOrDefault()].IsContentAvailable()) {
				ShowBanner(nextPlacement.GetValueOrDefault(), null, sequence.IfCreditsAreAwardedAnotherBannerInSequenceShouldBeRequested);
			} else {
				RequestBanner(_placementsByName[nextPlacement.GetValueOrDefault()]);
			}
		}
		
		public override bool IsPlacementLoaded(BannerPlacement placement)
		{
			// True only after HandleContentReady adds the name and before ShowBanner removes it.
			return _availablePlacements.Contains(placement.ToString());
		}
		
		public override void ShowSequence(List<BannerPlacement> placements, Action didClose = null, bool requestBannerWhenCreditsAreAwarded = false)
		{
			_bannerSequences.Add(new BannerSequence(placements, requestBannerWhenCreditsAreAwarded));
			
			if (didClose != null) {
				// The caller's callback is tied to the last placement, so it runs when the final
				// banner of the sequence closes or is skipped. The list must not be empty, since
				// both indexes here would throw.
				RequestBanner(placements[placements.Count - 1], didClose);
			}
			
			// Only the first placement is shown now; each dismissal shows the next one through
			// TryToShowNextBannerInSequence.
			ShowBanner(placements[0], null, requestBannerWhenCreditsAreAwarded);
		}
		
		public override void ShowBanner(BannerPlacement placementValue, Action didShow = null, bool requestBannerWhenCreditsAreAwarded = false)
		{
			Logger.Log(StringTable.GetString2(6149) + placementValue.ToString(), LoggerCategory.BANNER);
			
			if (this == null) {
				Logger.LogError(StringTable.GetString2(6202), LoggerCategory.BANNER);
				return;
			}
			// Without setup there are no placements, so the callback runs at once and the caller
			// is not left waiting.
			if (!hasSetupHandlers) {
				Logger.LogWarning(string.Format(StringTable.GetString2(6257), placementValue.ToString()), LoggerCategory.BANNER);
				if (didShow != null) {
					didShow();
				}
				return;
			}
			
			// Throws KeyNotFoundException for a value with no placement; every value but None has
			// one after setup.
			TJPlacement placement = _placementsByName[placementValue];
			
			if (didShow != null) {
				// Although named didShow, it is registered as a close callback, so it runs when
				// this placement is dismissed or skipped, not when it appears.
				RequestBanner(placementValue, didClose: didShow);
			}
			
			if (placement.IsContentReady()) {
				if (_showingPlacement == null) {
					_showingPlacement = placement;
					Logger.Log(StringTable.GetString2(6376) + placement.GetName(), LoggerCategory.BANNER);
					placement.ShowContent();
					
					// Asks for fresh content right after showing, so the placement can be ready
					// again for a later request.
					if (requestBannerWhenCreditsAreAwarded) {
						placement.RequestContent();
					}
				} else {
					// The retry passes no callback because didShow is already registered above; a
					// dismissal runs it only if the slot is still free.
					_requestQueue.Enqueue(() => ShowBanner(placementValue, null, requestBannerWhenCreditsAreAwarded));
				}
			} else if (placement.IsContentAvailable() && requestBannerWhenCreditsAreAwarded) {
				Logger.LogWarning(StringTable.GetString2(6403) + placement.GetName(), LoggerCategory.BANNER);
				placement.RequestContent();
				
				_onDidShowBannersByPlacement[placementValue] = () => ShowBanner(placementValue, null, requestBannerWhenCreditsAreAwarded);
			} else {
				Logger.LogWarning(StringTable.GetString2(6490) + placement.GetName(), LoggerCategory.BANNER);
				// With no usable content, the placement is passed over as though it closed, which
				// also runs any callback registered above.
				RequestBanner(placement);
			}
			
			// Runs on every path after setup, so even a queued or skipped placement is marked not
			// loaded and observers get false if it was loaded.
			AddUniqueBannerView(placement.GetName());
		}
		
		private void AddUniqueBannerView(string value) {
			// Observers are notified only when the name was actually in the set, so repeated calls
			// send at most one false.
			if (_availablePlacements.Contains(value)) {
				bool success = _availablePlacements.Remove(value);
				if(OnBannerStateChanged != null) {
					OnBannerStateChanged(ParseBannerPlacement(value), false);
				}
			}
		}
		
		private BannerPlacement ParseBannerPlacement(string value)
		{
				// Placement names come from BannerPlacement.ToString() in EnsureConnected, so
				// names created there parse back to the same value.
				return (BannerPlacement)Enum.Parse(typeof(BannerPlacement), value); 
		}
		
		/// <summary>
		/// Tells Tapjoy the player's level, by which its placements group the users.
		/// </summary>
		private void AssignTapjoyAttributionUserStatus() {
			// Called only during setup in EnsureConnected, so the level sent is the level at
			// connect time.
			Tapjoy.SetUserLevel(ObjectManagerHub.Instance.PlayerProgression.GetPlayerLvl());
		}
		
		private void SetPayingUserStatusPerAttributionTimeline() {
			// The cohort variable is written, and the client version saved, only when
			// ClientVersionUtil reports no version change.
			if (!ClientVersionUtil.IsVersionChanged()) {
				Logger.Log(StringTable.GetString2(6553), LoggerCategory.TRACKING);
				Tapjoy.SetUserCohortVariable(1, ClientVersionUtil.GetClientVersion());
				ClientVersionUtil.SaveClientVersion();
			}
		}
	}
}
