/*
 * Static checks that tutorial steps run against shared game state reached through
 * ObjectManagerHub.Instance: inventory contents, the active hero's skill build, known skills,
 * dungeon unlocks, messages and equipment. UpdateSkillEquipTutorial also changes TutorialManager
 * state. Once the intro is completed, it tries to start the passive skill-equip tutorial, then the
 * ultimate one, and switches the tutorial off when neither starts. Hero-based checks go through
 * GetActiveHero, which asks the HeroManager to ensure a hero when none is active. Shared static
 * fields set the weapon type and starter item these checks look for.
 */
using UnityEngine;
using Common.Util;

namespace Tutorial{
	public class TutorialUtil{

		public static int InitialStep =	1; 
		public static Common.Item.WEAPON_TYPE RequiredWeaponType =	Common.Item.WEAPON_TYPE.AXE;
		public static int RequiredHeroLevel =		3;
		public static int StarterItemBlueprintId =				88;

		#region ItemChecks
		public static bool HasStarterItemInInventory(){
			// Resolves the blueprint for StarterItemBlueprintId and counts inventory items with
			// that blueprint's id; true when at least one is held.
			var bp = (Common.Item.ItemBlueprint)Common.ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetBlueprint(StarterItemBlueprintId);
			return Common.ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory().GetItemCount(bp.id) > 0;
		}

		/// <summary>
		/// When no hero is active, calls EnsureActiveHero and looks the hero up a second time, so
		/// the skill checks below can read hero data.
		/// </summary>
		public static Common.Hero.Hero GetActiveHero(){
			Common.Hero.Hero hero = Common.ObjectManager.ObjectManagerHub.Instance.HeroManager.GetActiveHero();
			if(hero == null){
				Common.ObjectManager.ObjectManagerHub.Instance.HeroManager.EnsureActiveHero();
				hero = Common.ObjectManager.ObjectManagerHub.Instance.HeroManager.GetActiveHero();
			}
			return hero;
		}

		public static bool IsPrimarySkillUnlocked(){
			Common.Hero.Hero hero = GetActiveHero();
			// Checks the skill in the build's active1 slot.
			return Common.ObjectManager.ObjectManagerHub.Instance.Static.SkillInfo.IsUnlocked(hero.getHeroData().build.active1);
		}

		public static bool IsSecondarySkillUnlocked(){
			Common.Hero.Hero hero = GetActiveHero();
			bool hasItem = Common.ObjectManager.ObjectManagerHub.Instance.Static.SkillInfo.IsUnlocked(hero.getHeroData().build.passive1);
			// True when either passive slot is unlocked; passive2 is only checked when passive1 is
			// locked.
			bool isEnergyEnough = hasItem || Common.ObjectManager.ObjectManagerHub.Instance.Static.SkillInfo.IsUnlocked(hero.getHeroData().build.passive2);
			return isEnergyEnough;
		}

		public static bool IsTertiarySkillUnlocked(){
			Common.Hero.Hero hero = GetActiveHero();
			// Checks the build's ultimate slot.
			return Common.ObjectManager.ObjectManagerHub.Instance.Static.SkillInfo.IsUnlocked(hero.getHeroData().build.ultimate);
		}
		#endregion

		#region Skilltype
		public static bool HasPassiveSkill(){
			return checkItemTriggerSkillType(Game.Skill.SkillType.PASSIVE);
		}

		public static bool HasUltimateSkill(){
			return checkItemTriggerSkillType(Game.Skill.SkillType.ULTIMATE);
		}

		/// <summary>
		/// Walks the ids the SkillManager reports and casts each skill blueprint to
		/// SkillDescription. It returns true at the first one of the requested type, and false for
		/// an empty id list.
		/// </summary>
		private static bool checkItemTriggerSkillType(Game.Skill.SkillType type){
			Common.ObjectManager.ObjectManagerHub om = Common.ObjectManager.ObjectManagerHub.Instance;
			Game.Skill.SkillManager skillManager = om.SkillManager;
			foreach(int skillid in skillManager.GetSkillIds()){
				var bp = Common.ObjectManager.ObjectManagerHub.Instance.Static.SkillInfo.GetBlueprint(skillid);
				var skillDes = (Game.Skill.SkillDescription)bp;
				if(skillDes.type == type){
					return true;
				}
			}
			return false;
		}
		#endregion

		#region skillequipmenttriggers
		/// <summary>
		/// Does nothing until the intro is completed. The passive tutorial takes priority, and the
		/// ultimate tutorial is only tried when the passive one did not start. When neither starts,
		/// a tutorial that is still active has its keys cleared and is switched off.
		/// </summary>
		public static void UpdateSkillEquipTutorial(){
			if(!Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.IsIntroCompleted()){
				return;
			}

			if(!checkIsPassiveSetUp()){
				if(!checkIsUltimateSkillSetUp()){
					if(Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.cIsActive){
						Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.ClearActiveKeys();
						Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.SetActive(false);
					}
				}
			}
		}

		/// <summary>
		/// Starts the passive equip tutorial and returns true only when PassiveSkillEquipped is
		/// below 1, a passive skill is known and neither passive build slot is unlocked. Example:
		/// value 0, a passive known and both slots locked gives true; value 1 gives false without
		/// checking skills.
		/// </summary>
		private static bool checkIsPassiveSetUp(){
			if(Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.pTutorialValues.GetValue(TutorialValue.PassiveSkillEquipped) < 1){
				if(HasPassiveSkill()){
					if(!IsSecondarySkillUnlocked()){
						Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.SetActive(true);
						Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.AddActiveKey(ActionKey.SkillEquipPassiveDialogs);
						Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.AddActiveKey(ActionKey.SkillEquipPassiveKlick);
						Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.AddActiveKey(ActionKey.SkillEquipPassiveObserve);
						// The village step key is added only while the loaded scene is the village
						// scene.
						if(Application.loadedLevelName.Equals(Common.ObjectManager.ObjectManagerHub.VillageScene)){
							Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.AddActiveKey(ActionKey.SkillEquipPassiveVillage);
						}
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Same pattern as checkIsPassiveSetUp, using UltimateSkillEquipped, a known ultimate skill
		/// and the build's ultimate slot.
		/// </summary>
		private static bool checkIsUltimateSkillSetUp(){
			if(Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.pTutorialValues.GetValue(TutorialValue.UltimateSkillEquipped) < 1){
				if(HasUltimateSkill()){
					if(!IsTertiarySkillUnlocked()){
						Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.SetActive(true);
						Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.AddActiveKey(ActionKey.SkillEquipUltimateDialogs);
						Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.AddActiveKey(ActionKey.SkillEquipUltimateKlick);
						Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.AddActiveKey(ActionKey.SkillEquipUltimateObserve);
						if(Application.loadedLevelName.Equals(Common.ObjectManager.ObjectManagerHub.VillageScene)){
							Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.AddActiveKey(ActionKey.SkillEquipUltimateVillage);
						}
						return true;
					}
				}
			}
			return false;
		}
		#endregion

		#region dungeonunlocking
		public static bool IsEnemyCountZero(){
			// Answers from the AI manager's combat state; no enemies are counted here.
			return !Game.AI.AIManager.InCombat();
		}

		public static bool IsFirstDungeonUnlocked(){
			return checkDungeonUnlocked(Helpers.StringTable.GetString2(116575));
		}

		public static bool IsSecondDungeonUnlocked(){
			return checkDungeonUnlocked(Helpers.StringTable.GetString2(116590));
		}

		/// <summary>
		/// Looks up the dungeon blueprint by string id and reads the unlocked flag from the info
		/// that GetOrCreateInfo returns for 0 and that blueprint's id.
		/// </summary>
		private static bool checkDungeonUnlocked(string bpID){
			var bp = Common.ObjectManager.ObjectManagerHub.Instance.Static.DungeonFactory.GetBlueprint(bpID);
			var dungeon = Common.ObjectManager.ObjectManagerHub.Instance.DungeonManager.GetOrCreateInfo(0, bp.id);
			return dungeon.unlocked;
		}

		/// <summary>
		/// Gates two dungeons on IntroTutorial progress. Example: a value of 50 blocks both
		/// matching ids. A value of 100 blocks only the id also used by IsFirstDungeonUnlocked, and
		/// 140 or more blocks neither. Other dungeons are never blocked.
		/// </summary>
		public static bool IsDungeonTutorialBlocked(Common.Dungeon.DungeonBlueprint dungeon){
			var tutValue = Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.pTutorialValues.GetValue(Tutorial.TutorialValue.IntroTutorial);
			if(tutValue < 90){
				if(dungeon.idString == Helpers.StringTable.GetString2(116605)){
					return true;
				}
			}
			if(tutValue < 140){
				if(dungeon.idString == Helpers.StringTable.GetString2(116575)){
					return true;
				}
			}
			return false;
		}

		public static bool HasDungeonFirstTimeReward(){
			bool firstTimeRewardCollected = false;
			// Scans every message without stopping early; the result is true when any message has
			// the DungeonFirstTimeReward type and false when there are no messages.
			foreach(Common.Messaging.Message msg in Common.ObjectManager.ObjectManagerHub.Instance.MessageManager.GetMessages().Values){
				if(msg.GetMessageType() == MessageUtil.MessageType.DungeonFirstTimeReward){
					firstTimeRewardCollected = true;
				}
			}
			return firstTimeRewardCollected;
		}
		#endregion
		
		#region weapon
		public static bool HasEquippedWeaponOfType(){
			// Returns true at the first inventory item that is equipable, crafted with weapon
			// attributes, of RequiredWeaponType and created under the current player's username.
			// The nested null checks guard each dereference in turn.
			foreach(Common.Item.InventorySlot slot in Common.ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory().slots){
				var item = slot.GetItem() as Common.Item.EquipableItem;
				if(item != null){							
					if(item.craftedItemData != null){
						if(item.craftedItemData.weaponAttributes != null){
							if(item.GetWeaponType() == RequiredWeaponType){
								if(item.craftedItemData.creatorUsername == Common.ObjectManager.ObjectManagerHub.Instance.Player.GetUsername()){
									return true;
								}
							}
						}
					}
				}
			}
			return false;
		}
		#endregion

		#region equipment
		public static bool IsWeaponEquipped(){
			// Repeats the GetActiveHero fallback inline.
			Common.Hero.Hero hero = Common.ObjectManager.ObjectManagerHub.Instance.HeroManager.GetActiveHero();
			if(hero == null){
				Common.ObjectManager.ObjectManagerHub.Instance.HeroManager.EnsureActiveHero();
				hero = Common.ObjectManager.ObjectManagerHub.Instance.HeroManager.GetActiveHero();
			}
			// Reads the equipped item at index 9; an empty entry gives false before its weapon
			// type is read.
			var item = hero.GetEquippedItems()[9];
			return item != null && item.GetWeaponType() == RequiredWeaponType;
		}

		/// <summary>
		/// No time for a step that waits for the player: the intro tutorial is over.
		/// </summary>
		public static bool noTime(){
			return Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.IsIntroCompleted();
		}

		/// <summary>
		/// Gives 0 when IntroTutorial has never been set, as GetValue does for missing keys.
		/// </summary>
		public static int GetIntroTutorialValue(){
			return Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.pTutorialValues.GetValue(TutorialValue.IntroTutorial);
		}
		#endregion
	}
}
