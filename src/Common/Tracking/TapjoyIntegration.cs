/*
 * Forwards game events to the Tapjoy Unity SDK as analytics events, reading extra context such as
 * the active hero, the current dungeon, quests, blueprints and friend counts from
 * ObjectManagerHub. Most public methods build category, action and label strings from StringTable
 * entries and pass them to trackTapJoyCustomEvent, which logs the line under the TRACKING category
 * and then calls Tapjoy.TrackEvent. Currency amounts are routed through TrackCurrencySpent and
 * TrackCurrencyEarned, which pick the action string from the currency and send nothing for
 * currencies they do not list. A few methods call the SDK directly to set user properties such as
 * id, level, cohort and friend count. The only state is the read-only table of start-time buckets
 * and a per-player PlayerPrefs key that makes the first-entry event fire once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Common;
using Common.Dungeon;
using Common.Item;
using Common.EventManagement;
using Common.Material;
using Common.Hero;
using Common.Util;
using Common.Quest;
using Village.Crafting;
using Tutorial;
using Helpers;

namespace Common.Tracking
{
    /// <summary>
    /// Implements both tracker interfaces with a stateless translation layer; apart from the bucket
    /// table it keeps no fields, so calls can come in any order.
    /// </summary>
    public class TapjoyIntegration : ITrackerBase, IEventTracker
    {
        public TapjoyIntegration()
        {
        }
        
        /// <summary>
        /// Reports the purchase with the currency type and cost and no receipt string, then passes
        /// the amount, as text and as a number, to TrackCurrencySpent under SKULLS.
        /// </summary>
        public void TrackValueEvent(string pipoint, string marketing, double pitemCost, int currenyDAmount, string currencyTyype)
        {
            TapjoyUnity.Tapjoy.TrackPurchase(pipoint, currencyTyype, pitemCost, ConstantStrings.Empty);
            TrackCurrencySpent(CURRENCY_IDs.SKULLS, currenyDAmount.ToString(), currenyDAmount.ToString(), currenyDAmount);
        }
        
        public void TrackMessageReceived(MessageUtil.MessageType messageType, int skullAmount)
        {
			TrackCurrencySpent (CURRENCY_IDs.SKULLS, messageType.ToString (), messageType.ToString (), skullAmount);
        }

        /// <summary>
        /// Only writes a log line; events already go to the SDK as each one is tracked.
        /// </summary>
        public void FlushEvents()
        {
            Common.Util.Logger.Log(StringTable.GetString2(31159), LoggerCategory.TRACKING);
        }

        public void ResetSession() {}

        public void SetTrackingEnabled(bool enabled) {}

        /// <summary>
        /// Uses only the first element, so the array needs at least one entry; an empty array
        /// throws IndexOutOfRangeException.
        /// </summary>
        public void TrackTags(string[] connectResult)
        {
            trackTapJoyCustomEvent("Menu", "ViewedTapJoy", connectResult[0], null, null, 0);
        }
        
        /// <summary>
        /// Stores the cohort in user cohort variable slot 1 of the SDK.
        /// </summary>
        public void TrackPlayerName(string cohort)
        {
            TapjoyUnity.Tapjoy.SetUserCohortVariable(1, cohort);
        }
        
        /// <summary>
        /// Tracks the funnel event.
        /// </summary>
        /// <param name="funnel">funnelId.</param>
        /// <param name="funnelEvent">funnelEvent enum</param>
        public void TrackFunnelStep(Funnel funnel, FunnelEvent funnelEvent, string value = null)
        {
			string funnelS = TrackerUtil.BuildFunnelKey(funnel);
			string funnelEventS = TrackerUtil.BuildEventKey(funnelEvent);

			Common.Util.Logger.Log("TrackFunnelEvent: " + funnelEventS, LoggerCategory.TRACKING);
			trackTapJoyCustomEvent( funnelS, funnelEventS, value );
        }
        
        public void TrackSettingChanged(string category, string action, bool storeUserID = true)
        {
			Common.Util.Logger.Log(StringTable.GetString2(31273) + category + StringTable.GetString2(31334) + action, LoggerCategory.TRACKING);
			trackTapJoyCustomEvent( category, action );
        }
        
        /// <summary>
        /// Normal and Tough completions are always sent; any other difficulty is sent only when
        /// tutorialPoint is a multiple of 1000, e.g. 3000 goes through and 3001 returns.
        /// </summary>
        public void TrackDungeonCompleted(int tutorialPoint, DungeonDifficulty difficulty, float timeStarted)
        {
			if( difficulty != DungeonDifficulty.Normal &&  difficulty != DungeonDifficulty.Tough && tutorialPoint % 1000 != 0  ){ return; }
			string timesStarted = getTimeStarted(timeStarted);

			// The action is the tutorial point and the label is the start-time bucket name from
			// getTimeStarted.
			trackTapJoyCustomEvent( StringTable.GetString2(31337) + difficulty.ToString(), tutorialPoint.ToString(), timesStarted );
        }
        
        public void TrackTutorialStep(string titleContent)
        {
			trackTapJoyCustomEvent( StringTable.GetString2(31372), StringTable.GetString2(31383), StringTable.GetString2(31404) + titleContent );
        }
        
        public void TrackScreenView(string titleContent)
        {
			trackTapJoyCustomEvent( StringTable.GetString2(31372), StringTable.GetString2(31415), StringTable.GetString2(31404) + titleContent );
        }
        
        public void TrackLevelName(string titleContent)
        {
			trackTapJoyCustomEvent( StringTable.GetString2(31372), StringTable.GetString2(31383), StringTable.GetString2(31446) + titleContent );
        }
        
		/// <summary>
		/// Sets the SDK user id, so later events are tied to this id.
		/// </summary>
		public void TrackLabel( string userID )
		{
			Common.Util.Logger.Log( StringTable.GetString2(31455), LoggerCategory.TRACKING );
			TapjoyUnity.Tapjoy.SetUserID( userID );
		}

        /// <summary>
        /// The skill blueprint is looked up by skillPoint, not by skillType; its id string and the
        /// total points go into the formatted optional value, and the event count is 1.
        /// </summary>
        public void TrackSkillUsed( Game.Skill.SkillType skillType, int skillPoint, int totalSkillPoint, int goldCost )
        {
            string skillId = Common.ObjectManager.ObjectManagerHub.Instance.Static.SkillInfo.GetBlueprint(skillPoint).idString;
            trackTapJoyCustomEvent( StringTable.GetString2(31486), StringTable.GetString2(31499), skillType.ToString(), null, string.Format(StringTable.GetString2(9504), skillId, totalSkillPoint.ToString()), 1 );
			// The gold cost is then tracked as gold earned, labelled with the lowercased skill
			// type.
			TrackCurrencyEarned( CURRENCY_IDs.GOLD, goldCost, string.Format( StringTable.GetString2(31526), skillType.ToString().ToLower() ) );
        }
        
        public void TrackSocialAction( string action, string label = null, string optLabel = null ) {
            trackTapJoyCustomEvent( StringTable.GetString2(31561), action, label, optLabel );
        }
        
        public void TrackSessionStart()
        {
            trackTapJoyCustomEvent(StringTable.GetString2(31561), StringTable.GetString2(31572) );
        }

        /// <summary>
        /// Daily and story quests report under the same category and action but in different slots:
        /// a daily quest id goes in the optional label and value, a story quest id in the label and
        /// value. Other quest types send nothing.
        /// </summary>
        public void TrackQuestUpdate(QuestInstance quest)
        {
            if (quest.questType == QuestType.Daily)
            {
                // Counts the daily quests whose objective is done, to find out whether this update
                // finished the whole daily set.
                int numCompleted = 0;
                List< QuestInstance> dailyQuests = ObjectManager.ObjectManagerHub.Instance.QuestList.GetQuestsByType(QuestType.Daily);
                foreach (QuestInstance iQuest in dailyQuests)
                {
                    if( iQuest.IsObjectiveCompleted() )
                    {
                        numCompleted++;
                    }
                }
                // Fires an extra all-dailies event when every daily quest is complete; an empty
                // list also counts as complete because 0 equals 0.
                if( numCompleted == dailyQuests.Count ){ trackTapJoyCustomEvent(StringTable.GetString2(31623), StringTable.GetString2(31634), null, StringTable.GetString2(31663), StringTable.GetString2(31663), 1); }

		        string questEvent = StringTable.GetString2(31686) + quest.GetTypeId();
				trackTapJoyCustomEvent(StringTable.GetString2(31623), StringTable.GetString2(31634), null, questEvent, questEvent, 1 );
            }
			else if (quest.questType == QuestType.Story)
			{
				string questEvent = StringTable.GetString2(31711) + quest.GetTypeId();
				trackTapJoyCustomEvent(StringTable.GetString2(31623), StringTable.GetString2(31634), questEvent, null, questEvent, 1 );
			}
        }
        
        /// <summary>
        /// Nothing is sent while friend tracking is off. Add and Remove each send their own event,
        /// while the friend count is pushed to the SDK for every event type.
        /// </summary>
        public void TrackFriendEvent(FriendEvent friendEvent)
        {     
            if( ObjectManager.ObjectManagerHub.Instance.IsFriendTrackingEnabled() )
            {
                if( friendEvent.EventType == FriendEventType.Add ){ trackTapJoyCustomEvent( StringTable.GetString2(31736), StringTable.GetString2(31751), StringTable.GetString2(31786) ); }
                if( friendEvent.EventType == FriendEventType.Remove ){ trackTapJoyCustomEvent( StringTable.GetString2(31736), StringTable.GetString2(31751), StringTable.GetString2(31805) ); }
                TapjoyUnity.Tapjoy.SetUserFriendCount( ObjectManager.ObjectManagerHub.Instance.FriendManager.CurrentFriendCount() );
            }
        }

        /// <summary>
        /// Sets the SDK user level before sending the event, so the event carries the new level.
        /// </summary>
        public void TrackTutorialStep(int level)
        {
            TapjoyUnity.Tapjoy.SetUserLevel(level);
            trackTapJoyCustomEvent(StringTable.GetString2(31830), level.ToString());
        }
		public void TrackPurchase(string productId, string currency, int amount){}

        /// <summary>
        /// Both this method and TrackFloorReached report the amount as gold earned, differing only
        /// in the label.
        /// </summary>
        public void TrackTraitUnlocked(int amount)
        {
            TrackCurrencyEarned(CURRENCY_IDs.GOLD, amount, StringTable.GetString2(31865));
        }

        public void TrackFloorReached(int amount)
        {
            TrackCurrencyEarned(CURRENCY_IDs.GOLD, amount, StringTable.GetString2(31892));
        }
        
        /// <summary>
        /// Maps a start value to a bucket name. -1 gives a fixed label. Otherwise the keys are
        /// walked in their listed ascending order and the name of the last key not above the value
        /// is returned. Example: 150 passes 60 and 120, stops at 180 and returns the name for 120.
        /// 30 stops at 60 with prev still 0, so the first bucket is used. 5000 passes every key and
        /// returns a prefix plus the name for 1200.
        /// </summary>
        private string getTimeStarted( float timeStarted )
        {
            if( timeStarted == -1 ){ return StringTable.GetString2(31931); }
            
            float prev = 0;
            foreach( float key in StartTimeConstent.Keys ) {
                // prev == 0 means the value is below the smallest key, so the first key's name is
                // used instead of looking up key 0, which does not exist.
                if( key > timeStarted  ){return StartTimeConstent[prev == 0 ? key : prev]; }
                prev = key;
            }
            return StringTable.GetString2(31946) + StartTimeConstent[prev];
        }
        
        /// <summary>
        /// Bucket thresholds for getTimeStarted; the lookup depends on the keys staying in
        /// ascending order.
        /// </summary>
        private Dictionary<float, string> StartTimeConstent = new Dictionary<float, string>() 
        {
            {60,  StringTable.GetString2(33610)},
            {120, StringTable.GetString2(33615)},
            {180, StringTable.GetString2(33620)},
            {240, StringTable.GetString2(33625)},
            {300, StringTable.GetString2(33630)},
            {360, StringTable.GetString2(33635)},
            {420, StringTable.GetString2(33640)},
            {600, StringTable.GetString2(33645)},
            {900, StringTable.GetString2(33652)},
            {1200, StringTable.GetString2(33659)}
        };
		
		public void TrackDeaths( int amount )
		{
			TrackCurrencyEarned( CURRENCY_IDs.SKULLS, amount, StringTable.GetString2(31967) );
		}

        /// <summary>
        /// Assumes a current dungeon and an active hero; the stored difficulty number is cast to
        /// DungeonDifficulty to get its name, and the hero level is sent both as the label and
        /// inside the formatted optional value.
        /// </summary>
        public void TrackGameOver()
        {
            string difficulty = ((DungeonDifficulty)ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.difficulty).ToString();
            Common.Hero.Hero currentHero = Common.ObjectManager.ObjectManagerHub.Instance.HeroManager.GetActiveHero();
			string heroLevelS = currentHero.GetLevel().ToString();
			string heroEventPromotedTo = string.Format(StringTable.GetString2(31996), heroLevelS, currentHero.GetClass().ToString() );
			trackTapJoyCustomEvent( StringTable.GetString2(32011), StringTable.GetString2(32026), heroLevelS, difficulty, heroEventPromotedTo, 1 );
        }
        
        /// <summary>
        /// Goes through the spent path as GOLD: the source name is the description, and the item id
        /// is the given description or, when null, the source name.
        /// </summary>
        public void TrackCurrencyGained( GainedCurrencyFrom gainedFrom, int amount, string description = null )
        {
            string item = description == null ? gainedFrom.ToString() : description;
			TrackCurrencySpent( CURRENCY_IDs.GOLD, gainedFrom.ToString(), item, amount );
		}
		
		/// <summary>
		/// The blueprint is cast to ItemBlueprint and its id is sent as a SoldItem gain of cost;
		/// items with cubelet attributes also produce a cubelet event.
		/// </summary>
		public void TrackRewardGiven( int itemId, int itemSkulls, int cost )
		{
			ItemBlueprint item = ItemBlueprintCast.CastTo( ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetBlueprint( itemId ) );
			TrackCurrencyGained( GainedCurrencyFrom.SoldItem, cost, item.idString );
			if (item.cubeletItemAttributes != null) {
				TrackCubeletItem (item);
			}
		}

		public void TrackWaveReached( int itemSkulls )
		{
			TrackCurrencyGained( GainedCurrencyFrom.SoldUniqueItem, itemSkulls, ConstantStrings.Empty );
		}
		
		/// <summary>
		/// A substring is removed from the touch point to form the item id, and cubelet purchases
		/// get a prefix so they can be told apart; the amount is then tracked as skulls earned.
		/// </summary>
		public void TrackStatsReport( string touchPoint, int amount, Dictionary<string, int> itemIds, bool isCubelet = false ) {
			string itemIdTracking = touchPoint.Replace( StringTable.GetString2(32075), string.Empty );
			if( isCubelet ) {
				itemIdTracking = StringTable.GetString2(32086) + itemIdTracking;
			}
			TrackCurrencyEarned( CURRENCY_IDs.SKULLS, amount, itemIdTracking );
		}
		
        public void TrackLevelUp( int amount ) {
            TrackCurrencyEarned( CURRENCY_IDs.SKULLS, amount, StringTable.GetString2(32115) + amount );
        }
		
		/// <summary>
		/// Only counts above 1 get the first suffix; 0 and 1 both get the second, e.g. 3 becomes
		/// "3" plus the first suffix.
		/// </summary>
		public void TrackUsernameSet(SetUsernameResult result, int uses)
		{
			string usesString = uses > 1 ? uses + StringTable.GetString2(32150) : uses + StringTable.GetString2(32163);
			trackTapJoyCustomEvent( StringTable.GetString2(32172), usesString, result.ToString() );
		}
		
		/// <summary>
		/// The blueprint found for recipeId counts one item and adds the gold earned, labelled with
		/// the item's lowercased type.
		/// </summary>
		public void TrackKillCount( int recipeId, int gold)
		{
			ItemBlueprint item = ItemBlueprintResolver.Resolve( ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetBlueprint( recipeId ) );
			TrackItemCount( item.idString, 1 );
			TrackCurrencyEarned( CURRENCY_IDs.GOLD, gold, item.type.ToString().ToLower() );
		}
		
		/// <summary>
		/// Tracks the gold under a label built from the recipe type, then the crafted item's kind,
		/// then one cubelet event for each cubelet used; cubeletsUsed must not be null.
		/// </summary>
		public void TrackCraftingResult(RecipeBlueprint item, float duration, int goldCost, List<Common.Material.Cubelet> cubeletsUsed)
		{
            string idString = item.type.ToString().ToLower() + StringTable.GetString2(32195);
			TrackCurrencyEarned( CURRENCY_IDs.GOLD, goldCost, idString );
            string itemType = getItemType( item );
            // Math.Round rounds halves to the nearest even number, so a duration of 2.5 is sent as
            // 2 and 3.5 as 4.
            trackTapJoyCustomEvent( StringTable.GetString2(32212), StringTable.GetString2(32221), itemType, StringTable.GetString2(32240) + (int)Math.Round(duration), null, 1 );
			foreach ( var cubelet in cubeletsUsed ) {
				TrackRecipeCubelet( cubelet, item.type );
			}
		}

		/// <summary>
		/// Looks up the recipe by its string id and casts it to RecipeBlueprint; a blueprint of any
		/// other type throws InvalidCastException.
		/// </summary>
		private string getItemType( string type ) {
			return getItemType( (RecipeBlueprint)ObjectManager.ObjectManagerHub.Instance.Static.RecipeFactory.GetBlueprint( type ) );
		}

        /// <summary>
        /// Produces a lowercased kind for the recipe: the weapon type for weapons, the slot plus
        /// separator plus armor type for armor, the jewelry type for jewelry, and the slot type for
        /// anything else.
        /// </summary>
        private string getItemType( RecipeBlueprint item ) {
            string type = string.Empty;
            if (item.type == RECIPE_TYPE.WEAPON) {
                type = item.weaponAttributes.weaponType.ToString().ToLower();
            } else if ( item.type == RECIPE_TYPE.ARMOR) {
                type = item.equipableItemType.ToString().ToLower() + StringTable.GetString2(18674) + item.armorAttributes.armorType.ToString().ToLower();
            } else if ( item.type == RECIPE_TYPE.JEWLERY) {
                type = item.jewelryAttributes.jewelryType.ToString().ToLower();
            } else {
                type = item.equipableItemType.ToString().ToLower();
            }

            return type;
        }
		
		/// <summary>
		/// Calls the SDK directly with fixed category and action strings, so nothing is logged
		/// locally.
		/// </summary>
		public void TrackCustomEvent( string amount, string amountType )
		{
			TapjoyUnity.Tapjoy.TrackEvent( StringTable.GetString2(32251), StringTable.GetString2(32272), amount, amountType, 0 );
		}
		
		public void TrackProgress( int couponUserCodeID, int unixTime )
		{
			// No table of coupon codes here: the code's id is its tracking id.
			string item = couponUserCodeID.ToString();
			// The coupon id is sent as the label and inside two formatted parameter names, and the
			// unix time is the value of both extra named parameters.
			TapjoyUnity.Tapjoy.TrackEvent( StringTable.GetString2(32251), StringTable.GetString2(32309), item, null, StringTable.GetString2(32334) + item, 1, StringTable.GetString2(32361), unixTime, StringTable.GetString2(32382) + item, unixTime );
		}

        /// <summary>
        /// Tracks the unlock gold as earned, then a hero event named after the class with no
        /// difficulty, item or amount.
        /// </summary>
        public void TrackHeroClassUnlocked(Class heroClass, int heroGold)
        {
			TrackCurrencyEarned( CURRENCY_IDs.GOLD, heroGold, StringTable.GetString2(32409) );
            trackHeroDungeonEvent( getHeroClassId( heroClass ), null, null, 0 );
        }

		/// <summary>
		/// Nothing is sent until the intro tutorial value reaches 155. Difficulty stays empty
		/// outside a dungeon, and an active hero is required to read the class.
		/// </summary>
		public void TrackHeroEvent( HeroTrackingEventType ev, int amountRevive = 0, int amountCauldron = 0) {
			if( Tutorial.TutorialUtil.GetIntroTutorialValue() < 155 ) return; 

            string difficulty = ConstantStrings.Empty; 
			if( ObjectManager.ObjectManagerHub.Instance.currentActivity.HasDungeon() ) {
				difficulty = ((DungeonDifficulty)ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.difficulty).ToString();
			}
			Common.Hero.Class heroClass = ObjectManager.ObjectManagerHub.Instance.HeroManager.GetActiveHero().GetClass();

			switch (ev) {
			// Entering a dungeon also triggers the once-per-player first-entry event.
			case HeroTrackingEventType.Enter: 	trackHeroDungeonEvent( getEnterEvent(heroClass), difficulty, null, 0);
												trackFirstTimeItemCreated(heroClass);
				break;		
			case HeroTrackingEventType.Death:	trackHeroDungeonEvent( getDeathEvent(heroClass), difficulty, null, 0);
				break;		
			case HeroTrackingEventType.Revive:
                // Revive amounts take priority over cauldron amounts: when amountRevive is
                // positive the cauldron amount is ignored, and when both are 0 or less nothing is
                // sent.
                if (amountRevive > 0) { trackHeroDungeonEvent( getReviveEvent(heroClass, true), difficulty, getReviveItemId(heroClass, true), amountRevive);
                }else if (amountCauldron > 0) {
                    trackHeroDungeonEvent( getReviveEvent(heroClass, false), difficulty, getReviveItemId(heroClass, false), amountCauldron);
                    // A cauldron revive also counts one use of a fixed item name through
                    // TrackItemCount.
                    TrackItemCount( StringTable.GetString2(32436), 1 );
                }
				break;	
			}
		}
		
		/// <summary>
		/// Sends straight to the SDK under a fixed hero category and logs with a placeholder in
		/// place of a null or empty item id.
		/// </summary>
		private void trackHeroDungeonEvent( string eventName, string difficulty, string itemId, int amount) {
			TapjoyUnity.Tapjoy.TrackEvent(StringTable.GetString2(32481), StringTable.GetString2(32490), eventName, difficulty, itemId, amount, null, 0, null, 0 );
			string logEvent = string.Format( StringTable.GetString2(32509), eventName, difficulty, string.IsNullOrEmpty(itemId) ? StringTable.GetString2(32622) : itemId, amount );
			Common.Util.Logger.Log(logEvent, LoggerCategory.TRACKING);
		}

        /// <summary>
        /// Formats the class name together with one of two type strings picked by the flag;
        /// getReviveEvent uses the same two strings with its own format.
        /// </summary>
        private string getReviveItemId(Class newClass, bool profanity)
        {
			string format = StringTable.GetString2(32631);
			string type = profanity ? StringTable.GetString2(32646) : StringTable.GetString2(32657);
			return string.Format(format, newClass.ToString(), type);
        }

		private string getReviveEvent(Common.Hero.Class heroClass, bool profanity)
		{
			string eventFormat = StringTable.GetString2(32670);
			string type = profanity ? StringTable.GetString2(32646) : StringTable.GetString2(32657);
			return string.Format(eventFormat, heroClass.ToString(), type);
		}

		private string getDeathEvent(Common.Hero.Class heroClass)
		{
			string eventFormat = StringTable.GetString2(32699);
			return string.Format(eventFormat, heroClass.ToString() );
		}
		
		private string getEnterEvent(Common.Hero.Class heroClass)
		{
			string eventFormat = StringTable.GetString2(32718);
			return string.Format(eventFormat, heroClass.ToString() );
		}

		private string getHeroClassId(Common.Hero.Class heroClass)
		{
			string eventFormat = StringTable.GetString2(32753);
			return string.Format(eventFormat, heroClass.ToString() );
		}
        
		/// <summary>
		/// Each listed type sends one arena event; WaveCleared uses a fixed name with a sub-event
		/// and an amount of 1, and values not listed send nothing.
		/// </summary>
		public void TrackArenaEvent(ArenaTrackingEventType ev, string arenaId) {
            switch(ev ) {
			case ArenaTrackingEventType.Enter:		    trackArenaEvent( getArenaEvent(StringTable.GetString2(32774)), arenaId); break;
            case ArenaTrackingEventType.HeroKO:		    trackArenaEvent( getArenaEvent(StringTable.GetString2(32785)), arenaId); break;
			case ArenaTrackingEventType.ArenaCleared:	trackArenaEvent( getArenaEvent(StringTable.GetString2(32800)), arenaId); break;
			case ArenaTrackingEventType.TimeUp:			trackArenaEvent( getArenaEvent(StringTable.GetString2(32815)), arenaId); break;
			case ArenaTrackingEventType.WaveCleared:	trackArenaEvent( StringTable.GetString2(32830), arenaId, StringTable.GetString2(32855), 1); break;
			}
        }
		
		/// <summary>
		/// Appends the active hero's class, so an active hero is required.
		/// </summary>
		private string getArenaEvent(string eventName) {
			return string.Format( StringTable.GetString2(32880), eventName, ObjectManager.ObjectManagerHub.Instance.HeroManager.GetActiveHero().GetClass().ToString()  );
		}
		
		private void trackArenaEvent( string eventName, string arenaId, string subEvent = null, int amount = 0) {
			TapjoyUnity.Tapjoy.TrackEvent( StringTable.GetString2(32899), StringTable.GetString2(32910), eventName, arenaId, subEvent, amount, null, 0, null, 0);
			string logEvent = string.Format( StringTable.GetString2(32931), eventName, arenaId, string.IsNullOrEmpty(subEvent) ? StringTable.GetString2(32622) : subEvent, amount );
			Common.Util.Logger.Log(logEvent, LoggerCategory.TRACKING);
		}

        /// <summary>
        /// The event is sent once per player id on this device: the PlayerPrefs key records that it
        /// went out, and only the key's presence is checked, not the stored 0.
        /// </summary>
        private void trackFirstTimeItemCreated(Class heroClass) {
			// Every hero class counts (this version has no Innocent class to leave out).
			if( System.Enum.IsDefined( typeof( Class ), heroClass ) ) {
                if (!PlayerPrefs.HasKey(getFirstTimePlayerConstant()))
				{
					TapjoyUnity.Tapjoy.TrackEvent( StringTable.GetString2(32481), StringTable.GetString2(33044), heroClass.ToString(), ObjectManager.ObjectManagerHub.Instance.PlayerProgression.GetPlayerLvl().ToString(), 0 );
                    Common.Util.Logger.Log(string.Format(StringTable.GetString2(33077), heroClass.ToString(), ObjectManager.ObjectManagerHub.Instance.PlayerProgression.GetPlayerLvl()), LoggerCategory.TRACKING);
                    PlayerPrefs.SetInt(getFirstTimePlayerConstant(), 0);
                }
            }        
        }

        private string getFirstTimePlayerConstant()
        {
            return StringTable.GetString2(33182) + ObjectManager.ObjectManagerHub.Instance.Player.GetId();
        }
		
		/// <summary>
		/// The gold cost is tracked as earned, then the crafted cubelet is wrapped in a new Cubelet
		/// and reported as combined.
		/// </summary>
		public void TrackCubeletCrafted( Common.Item.CUBELET_IDs id, int tier, int amount, int cost )
		{
			TrackCurrencyEarned( CURRENCY_IDs.GOLD, cost, StringTable.GetString2(33217) );
			trackClearedCubelet( new Common.Material.Cubelet() { id = id, tier = tier, amount = amount }, true );
		}
		
		public void TrackCubeletObtained(Cubelet cubelet) {
			trackClearedCubelet(cubelet, false);
		}

		/// <summary>
		/// The optional value is either a fixed combined prefix or the lowercased cubelet id
		/// followed by a separator, with the tier appended in both cases; the event count is the
		/// cubelet amount.
		/// </summary>
		private void trackClearedCubelet( Cubelet cubelet, bool isCombined )
		{
            string event1 = isCombined ? StringTable.GetString2(33254) : cubelet.id.ToString().ToLower() + StringTable.GetString2(18674);
            event1 = event1 + cubelet.tier.ToString();
            trackTapJoyCustomEvent( StringTable.GetString2(33287), StringTable.GetString2(33302), getCubelet(cubelet), null, event1, cubelet.amount );
		}

        private string getCubelet(Cubelet cubelet) {
            return string.Format(StringTable.GetString2(33329), cubelet.id.ToString().ToLower(), cubelet.tier);
        }
		
		public void TrackRecipeCubelet( Cubelet cubelet, RECIPE_TYPE recipeType )
		{
            trackCubeletEvent(cubelet.id.ToString().ToLower(), recipeType.ToString().ToLower(), getCubelet(cubelet), cubelet.amount);
		}

		/// <summary>
		/// The item name is the blueprint id with the same substring removed as elsewhere, and the
		/// cubelet attribute type is the event's label.
		/// </summary>
		public void TrackCubeletItem( ItemBlueprint recipe)
		{
			string itemName = recipe.idString.Replace (StringTable.GetString2(32075), string.Empty); 
			trackCubeletEvent(recipe.cubeletItemAttributes.type.ToString().ToLower(), StringTable.GetString2(33360), itemName, 1);
		}

		private void trackCubeletEvent( string cubeletType, string source, string itemName, int amount )
		{
			trackTapJoyCustomEvent( StringTable.GetString2(33287), StringTable.GetString2(33369), cubeletType, source, itemName, amount );
		}
		
		/// <summary>
		/// Resolves the blueprint and counts the achievement under its id; cubelet items also
		/// produce an obtained-cubelet event built from their attributes and the same amount.
		/// </summary>
		public void TrackAchievement( int itemId, int amount )
		{
			ItemBlueprint teck = ItemBlueprintResolver.Resolve( ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetBlueprint( itemId ) );
			TrackAchievement( teck.idString, amount );
			if (teck.type == ITEM_TYPE.CUBELET) {
				TrackCubeletObtained( new Common.Material.Cubelet(){	id = teck.cubeletItemAttributes.type, tier = teck.cubeletItemAttributes.tier, amount = amount } );
			}
		}
		
		/// <summary>
		/// Converts the recipe id into its item kind with getItemType and counts one.
		/// </summary>
		public void TrackAchievement( string idString )
		{
            TrackAchievement(getItemType( idString ), 1);
        }

		/// <summary>
		/// Removes the same substring as the item-count path before sending, so both report
		/// matching names.
		/// </summary>
		private void TrackAchievement( string itemName, int amount )
		{
			itemName = itemName.Replace (StringTable.GetString2(32075), string.Empty);
			trackTapJoyCustomEvent( StringTable.GetString2(32212), StringTable.GetString2(33394), null, null, itemName, amount);
		}
		
		/// <summary>
		/// Resolves the blueprint by numeric id and counts its id string through the private
		/// overload.
		/// </summary>
		public void TrackItemCount( int itemId, int amount )
		{
			ItemBlueprint teck = ItemBlueprintResolver.Resolve( ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetBlueprint( itemId ) );
			TrackItemCount( teck.idString, amount );
		}
		
		private void TrackItemCount( string itemName, int amount )
		{
			string name = itemName.Replace (StringTable.GetString2(32075), string.Empty);
			trackTapJoyCustomEvent( StringTable.GetString2(32212), StringTable.GetString2(33419), null, null, name, amount);
		}
		
		/// <summary>
		/// Only GOLD and SOULS send an event, each with its own action string; any other currency
		/// is dropped silently.
		/// </summary>
		public void TrackCurrencySpent( CURRENCY_IDs currency, string description, string itemId, int amount )
		{
			switch (currency) {
			case CURRENCY_IDs.GOLD: 	trackTapJoyCustomEvent( StringTable.GetString2(33434), StringTable.GetString2(33474), description, null, itemId, amount ); 	break;
			case CURRENCY_IDs.SOULS: 	trackTapJoyCustomEvent( StringTable.GetString2(33434), StringTable.GetString2(33451), description, null, itemId, amount ); 	break;
			}
		}
		/// <summary>
		/// GOLD and SKULLS send an event using the item id as both label and optional value; SOULS
		/// and any other currency send nothing.
		/// </summary>
		public void TrackCurrencyEarned(CURRENCY_IDs currency, int amount, string itemId){
			switch (currency) {
			case CURRENCY_IDs.SOULS: 	
				break;
			case CURRENCY_IDs.GOLD: 	trackTapJoyCustomEvent( StringTable.GetString2(33434), StringTable.GetString2(33495), itemId, null, itemId, amount ); 	break;
			case CURRENCY_IDs.SKULLS: 	trackTapJoyCustomEvent( StringTable.GetString2(33434), StringTable.GetString2(33514), itemId, null, itemId, amount );		break;
			}	        
        }

        /// <summary>
        /// Central sender for most events: logs a formatted line first, then calls TrackEvent with
        /// the two extra named parameters left empty, so the log entry is written even if the SDK
        /// call fails.
        /// </summary>
        private void trackTapJoyCustomEvent(string category, string eventAction, string label = null, string optLabel = null, string optValue = null, long value = 0)
        {
            string logEvent = string.Format(StringTable.GetString2(33537), category, eventAction, label, optLabel, optValue, value.ToString());
            Common.Util.Logger.Log(logEvent, LoggerCategory.TRACKING);
            TapjoyUnity.Tapjoy.TrackEvent(category, eventAction, label, optLabel, optValue, value, null, 0, null, 0);
        }
    }
}
