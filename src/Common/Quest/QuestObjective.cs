/*
 * Tracks one quest requirement by counting progress in currentValue toward targetValue from game
 * events. SubscribeEvents attaches the handlers for this type, on the global Events hub or on the
 * currency or building dispatchers, and stores the owning quest. Each handler filters by tag and,
 * for currency and kill objectives, by dungeon difficulty, then adds to or overwrites
 * currentValue. CheckProgress dispatches a COMPLETE quest event and detaches every listener once
 * the target is reached, and calls OnUpdate after each change.
 */
using Common.Util;
using Common.ObjectManager;
using Common.EventManagement;
using System;
using UnityEngine;

namespace Common.Quest
{
	//This class is the rules for the requirements of a quest.
	//What type of action the player needs to perform, how much they are required to do, current progress etc.
	[Serializable]
	public class QuestObjective
	{		
		public QuestObjectiveType type;
		public string tag;
		public int currentValue;
		public int targetValue;
		/// <summary>
		/// Called after every progress change, including the one that completes the objective.
		/// </summary>
		public UpdateCallback OnUpdate;

		[NonSerialized]
		QuestInstance quest = null;
		/// <summary>
		/// -1 means any difficulty. Otherwise currency and kill events only count in a dungeon of
		/// this difficulty, and ToString appends the difficulty name.
		/// </summary>
		public int difficulty = -1;

		public delegate void UpdateCallback();
		
		public override string ToString()
		{
			string diff = string.Empty;
			diff = difficulty != -1 ? string.Format("<color=#{0}>{1}</color>" , LocaUtil.GetText(ColorUtil.ToHexString(ColorUtil.NGUI_YELLOW)), LocaUtil.GetText(DungeonUtil.GetDifficultyName(difficulty))):string.Empty;
			return LocaUtil.GetText("Objective: ", new string[]{ "<color=#" + ColorUtil.ToHexString(ColorUtil.NGUI_GOLD) + ">", LocaUtil.GetText(type.ToString().ToLower()), " ", TextUtil.FormatCapped(currentValue,targetValue), " ", LocaUtil.GetText(string.Format("{0}", tag.ToLower())), "</color>", diff });
		}

		public string GetProgressText()
		{
			return TextUtil.FormatCapped(currentValue, targetValue);
		}
		
		public bool IsComplete()
		{
			// Overshoot also counts, so current 7 of target 5 is complete. This is only checked
			// when progress changes, so a target of 0 is not reported until a matching event
			// arrives.
			return currentValue >= targetValue;
		}
				
		public void SubscribeEvents(QuestInstance quest)
		{
			switch(type)
			{
				case QuestObjectiveType.CRAFT_ITEMS:
				case QuestObjectiveType.CRAFT_ITEMS_ANY:
					Events.Instance.AddListener<ItemCraftedEvent>(OnCraftUpdate);
					break;
				case QuestObjectiveType.GAIN_CURRENCY:
					// Currency events come from the inventory's currency dispatcher rather than
					// the global Events hub.
					ObjectManagerHub.Instance.InventoryManager.GetCurrencies().Dispatcher.AddListener<CurrencyEvent>(OnCurrencyUpdate);
					break;
				case QuestObjectiveType.KILL_MONSTER:
				case QuestObjectiveType.KILL_MONSTER_TYPE:
				case QuestObjectiveType.KILL_MONSTER_ANY:
					Events.Instance.AddListener<MonsterKillEvent>(OnKillUpdate);
					break;
				case QuestObjectiveType.UPGRADE_BUILDING:
					ObjectManagerHub.Instance.BuildingManager.Dispatcher.AddListener<BuildingEvent>(OnBuildingUpdate);
					break;
				case QuestObjectiveType.OPEN_CHESTS:
					Events.Instance.AddListener<TimedChestEvent>(OnChestUpdateTimeBased);
					Events.Instance.AddListener<ChestEvent>(OnChestUpdate);
					break;
				default:
					break;
			}
			this.quest = quest;
		}
		
		private void CompleteQuest()
		{
			Events.Instance.Dispatch (new QuestEvent(QUEST_EVENT_TYPE.COMPLETE, quest));
		}
		
		public void UnsubscribeEvents()
		{
			// Mirrors SubscribeEvents. The null checks let it run after the inventory or building
			// manager is gone.
			switch(type)
			{
				case QuestObjectiveType.CRAFT_ITEMS:
				case QuestObjectiveType.CRAFT_ITEMS_ANY:
					Events.Instance.RemoveListener<ItemCraftedEvent>(OnCraftUpdate);
					break;
				case QuestObjectiveType.GAIN_CURRENCY:
					if(ObjectManagerHub.Instance.InventoryManager != null && ObjectManagerHub.Instance.InventoryManager.GetCurrencies() != null)
					{
						ObjectManagerHub.Instance.InventoryManager.GetCurrencies().Dispatcher.RemoveListener<CurrencyEvent>(OnCurrencyUpdate);
					}
					break;
				case QuestObjectiveType.KILL_MONSTER:
				case QuestObjectiveType.KILL_MONSTER_TYPE:
				case QuestObjectiveType.KILL_MONSTER_ANY:
					Events.Instance.RemoveListener<MonsterKillEvent>(OnKillUpdate);
					break;
				case QuestObjectiveType.UPGRADE_BUILDING:
					if(ObjectManagerHub.Instance.BuildingManager != null)
					{
						ObjectManagerHub.Instance.BuildingManager.Dispatcher.RemoveListener<BuildingEvent>(OnBuildingUpdate);
					}
					break;
				case QuestObjectiveType.OPEN_CHESTS:
					Events.Instance.RemoveListener<TimedChestEvent>(OnChestUpdateTimeBased);
					Events.Instance.RemoveListener<ChestEvent>(OnChestUpdate);
					break;
				default:
					break;
			}
			quest = null;
		}
		
		void OnCraftUpdate(ItemCraftedEvent e)
		{
			// Each craft adds one regardless of quantity. CRAFT_ITEMS needs the crafted idString
			// to equal tag, while CRAFT_ITEMS_ANY counts every craft.
			if(type == QuestObjectiveType.CRAFT_ITEMS && ValidateTag(e.idString))
			{
				StepProgress(1);
			}
			else if(type == QuestObjectiveType.CRAFT_ITEMS_ANY)
			{
				StepProgress(1);
			}
		}
		
		void OnCurrencyUpdate(CurrencyEvent e)
		{
			if(ValidateDifficulty())
			{
				// Only gains of the hard currency (skulls) count.
				if(e.currencyType == Common.Item.CURRENCY_IDs.SKULLS && e.amount > 0)
				{
					// The tag must equal the currency's enum name.
					if(ValidateTag(e.currencyType.ToString()))
					{
						// Adds the gained amount: at 80 of 100, gaining 25 gives 105 and completes
						// the objective.
						StepProgress(e.amount);
					}
				}
			}
		}
		
		void OnKillUpdate(MonsterKillEvent e)
		{
			if(ValidateDifficulty())
			{
				// KILL_MONSTER matches the monster's idString, KILL_MONSTER_TYPE matches its
				// npcGroup name, and KILL_MONSTER_ANY counts every kill.
				if(type == QuestObjectiveType.KILL_MONSTER)
				{
					if(ValidateTag(e.Monster.idString))
					{
						StepProgress();
					}
				}
				else if(type == QuestObjectiveType.KILL_MONSTER_TYPE)
				{
					if(ValidateTag(e.Monster.npcGroup.ToString()))
					{
						StepProgress();
					}
				}
				else if(type == QuestObjectiveType.KILL_MONSTER_ANY)
				{
					StepProgress();
				}
			}
		}
				
		void OnBuildingUpdate(BuildingEvent e)
		{	//Buildings have levels, building types do not.
			//We validate the tag against the building type, and use progress to measure the overall building level.
			if(ValidateTag(e.Building.GetBuildingId().ToString()))
			{
				// Overwrites rather than adds, so currentValue becomes the building's current
				// level; reaching level 3 or 4 completes a target of 3.
				SetProgress(e.Building.GetCurrentLevel().level);
			}
		}
		
		void OnChestUpdate(ChestEvent e)
		{
			if(e.type == ChestEventType.Opened)
			{
				StepProgress();
			}
		}	
		
		void OnChestUpdateTimeBased(TimedChestEvent e)
		{
			if(e.type == TimedChestEventType.Opened)
			{
				StepProgress();
			}
		}	
		
		bool ValidateDifficulty()
		{
			// With no difficulty set, or with no dungeon active, every event passes.
			if(difficulty != -1 && ObjectManagerHub.Instance.currentActivity.HasDungeon())
			{
				return ObjectManagerHub.Instance.currentActivity.mDungeon.difficulty == difficulty;
			}
			return true;
		}
		
		
		bool ValidateTag(string objectTag)
		{
			// Exact, case-sensitive comparison; ToString lowercases tag only for display.
			return tag == objectTag;
		}
		
		void StepProgress(int val = 1)
		{
			currentValue += val;
			CheckProgress();
		}

		void SetProgress(int val)
		{
			currentValue = val;
			CheckProgress();
		}

		void CheckProgress()
		{
			if(IsComplete())
			{
				// The event must go out before UnsubscribeEvents clears quest, or it would carry
				// null.
				CompleteQuest();
				UnsubscribeEvents();
			}
			
			if(OnUpdate != null)
				OnUpdate();
		}
	}
}
