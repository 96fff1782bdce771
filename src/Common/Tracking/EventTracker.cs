/*
 * Declares the tracking contract in three layers. ITrackerBase holds the session, flush, funnel,
 * value, label, on/off switch and numeric tutorial calls. IEventTracker adds the per-feature game
 * events on top of it. IInternalTracker adds dungeon, boss, server-error, session-end and
 * event-object calls on top of both. Any class implementing IInternalTracker has to supply the
 * members of all three interfaces. SetUsernameResult is the outcome type taken by
 * TrackUsernameSet.
 */
using UnityEngine;
using Common.Util;
using System.Collections.Generic;
using Common.Hero;
using Common.Quest;
using Common.EventManagement;
using Common.Dungeon;
using Matrix;
using Common.Item;
using Village.Crafting;
using Game.Skill;
using Common.Material;

namespace Common.Tracking
{
	/// <summary>
	/// No member has an explicit value, so TooShort is 0 and Success is 3. This means
	/// default(SetUsernameResult) reads as TooShort, not Success.
	/// </summary>
	public enum SetUsernameResult
	{
		/// <summary>
		/// too long or too short. We can not always do that check on the client
		/// </summary>
		TooShort,
		/// <summary>
		/// offensive, contains violence or something along those lines
		/// </summary>
		Offensive,
		/// <summary>
		/// this name already exists
		/// </summary>
		Exists,
		/// <summary>
		/// success
		/// </summary>
		Success
	}

	/// <summary>
	/// IEventTracker already extends ITrackerBase, so listing ITrackerBase here does not change the
	/// set of members. ITrackerBase members are still implemented only once.
	/// </summary>
	public interface IInternalTracker : ITrackerBase, IEventTracker
	{
		void TrackDungeonProgress (int v1, int v2);
		void TrackBossDefeat (int v1, int v2);
		void TrackServerError (string message);
		void TrackSessionEnd ();
		void TrackMessageEvent (MessageEvent messageEvent);
		void TrackDungeonEvent (DungeonEvent dungeonEvent);
		void TrackProgressionEvent (PlayerProgressionEvent progressionEvent);
	}

	public interface ITrackerBase
	{
		void FlushEvents ();

		void ResetSession ();

		/// <summary>
		/// A default declared on an interface member is used only when the call goes through the
		/// interface type. Calling through a class reference uses the class's own default, or
		/// requires the argument if the class declares none.
		/// </summary>
		void TrackFunnelStep (Funnel funnel, FunnelEvent step, string variant = null);

		void TrackValueEvent (string storeName, string transactionId, double amount, int value, string currency);

		void TrackLabel (string message);

		void SetTrackingEnabled (bool active);

		void TrackTutorialStep (int step);
	}

	public interface IEventTracker : ITrackerBase
	{
		void TrackPlayerName (string name);

		void TrackUsernameSet (SetUsernameResult result, int triesDone);

		void TrackFriendEvent (FriendEvent message);

		void TrackSessionStart ();

		void TrackPurchase (string currency, string itemId, int amount);

		void TrackQuestUpdate (QuestInstance quest);

		/// <summary>
		/// This overloads TrackTutorialStep(int) from ITrackerBase. An IEventTracker implementer
		/// needs both overloads, and each call picks one by its argument type.
		/// </summary>
		void TrackTutorialStep (string step);

		void TrackScreenView (string screenName);

		void TrackLevelName (string levelName);

		void TrackDungeonCompleted (int level, DungeonDifficulty difficulty, float time);

		void TrackRewardGiven (int hero, int slot, int cuid);

		void TrackCraftingResult (RecipeBlueprint recipe, float time, int amount, List<Cubelet> ingredients);

		void TrackWaveReached (int wave);

		void TrackKillCount (int v1, int v2);

		void TrackSkillUsed (SkillType id, int newLvl, int hero, int result);

		void TrackCustomEvent (string name, string value);

		void TrackProgress (int v1, int v2);

		void TrackHeroEvent (HeroTrackingEventType eventType, int level = 0, int time = 0);

		void TrackGameOver ();

		void TrackAchievement (int slot, int value);

		void TrackAchievement (string cuid);

		void TrackItemCount (int v1, int v2);

		void TrackCurrencySpent (CURRENCY_IDs currency, string itemId, string global, int amount);

		void TrackCurrencyEarned (CURRENCY_IDs currency, int amount, string itemId);

		void TrackArenaEvent (ArenaTrackingEventType eventType, string param);

		void TrackStatsReport (string id, int value, Dictionary<string, int> steps, bool reset = false);

		void TrackLevelUp (int level);

		void TrackDeaths (int deaths);

		void TrackMessageReceived (MessageUtil.MessageType messageType, int value);

		void TrackCurrencyGained (GainedCurrencyFrom source, int amount, string reference = null);

		void TrackHeroClassUnlocked (Class hero, int level);

		void TrackTraitUnlocked (int traitId);

		void TrackFloorReached (int floor);

		void TrackCubeletCrafted (CUBELET_IDs cubelet, int result, int reason, int multibuy);

		void TrackCubeletObtained (Cubelet cubelet);

		void TrackSocialAction (string action, string target = null, string reference = null);

		void TrackSettingChanged (string setting, string value, bool isNew = true);
	}
}
