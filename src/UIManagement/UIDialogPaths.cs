/*
 * Builds the asset path of a dialog from its DIALOG_TYPE. A static table maps each supported type
 * to a path relative to BasePath. Each entry is either a literal or a value read from
 * ComponentPathLoader once, when the class is first used. Several types share one entry, such as
 * WORLD_MAP and WORLD_MAP_DUNGEON, or SHOP_DIALOG and STORE_DIALOG. GetPath joins BasePath, the
 * table entry and, for shop or store dialogs that have a non-empty title from ToyUtil, an extra
 * suffix. The table is filled by a collection initializer, which calls Add, so a repeated key
 * would throw during type initialization and leave the class unusable.
 */
using System.Collections.Generic;
using Common.Util;

namespace UIManagement
{
    public class UIDialogPaths
    {
        /// <summary>
        /// Prefix placed directly in front of every table entry, so it must keep its trailing
        /// slash. Because it is public and static, reassigning it changes the result of every later
        /// GetPath call for all dialog types.
        /// </summary>
        public static string BasePath = "NGUI/UI/Dialogs/";

        /// <summary>
        /// Map of [DIALOG_TYPE, string path]
        /// </summary>
        private static Dictionary<DIALOG_TYPE, string> resourcesDialogPaths = new Dictionary<DIALOG_TYPE, string>()
        {
            { DIALOG_TYPE.LOGIN, "LoginScreen/Login"},
            { DIALOG_TYPE.GAME_UI, "GameUI/GameUI" },
            { DIALOG_TYPE.PRELOADER, "GameUI/Preloader" },
            { DIALOG_TYPE.DEBUG_DIALOG, "GameUI/DebugDialog" },
            { DIALOG_TYPE.DIE_DIALOG, "GameUI/DiePanel" },
            { DIALOG_TYPE.SIDE_MENU_DIALOG, "GameUI/SideMenuDialog" },
            { DIALOG_TYPE.FAMILYTREE_DIALOG, "GameUI/FamilyTreeDialog" },
            { DIALOG_TYPE.WEAPON_CRAFTING_DIALOG, "GameUI/CraftingDialogWeapon" },
            { DIALOG_TYPE.STASH_DIALOG, "GameUI/LootItemsDialog" },
            { DIALOG_TYPE.HERO_OVERVIEW_DIALOG, "Stats/HeroStatsMy" },
            { DIALOG_TYPE.HERO_HUD, "GameUI/HeroHUD" },
            { DIALOG_TYPE.HERO_OVERVIEW_DUNGEON_DIALOG, "Stats/HeroStatsMy" },
            { DIALOG_TYPE.ALCHEMY_DIALOG, "GameUI/AlchemyDialog" },
            { DIALOG_TYPE.CUBE_VAULT_DIALOG, "GameUI/CubeVaultDialog" },
            { DIALOG_TYPE.VILLAGE_CUBELET_DIALOG, "GameUI/CubeletDialog" },
            { DIALOG_TYPE.HERO_CUBELET_DIALOG, "GameUI/CubeletDialog" },
            { DIALOG_TYPE.KEEP_DIALOG, "GameUI/KeepDialog" },
            { DIALOG_TYPE.LIBRARY_DIALOG, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.LIBRARY_DIALOG)},
            { DIALOG_TYPE.SHOP_DIALOG, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.SHOP_DIALOG)},
            { DIALOG_TYPE.DAILY_DUNGEON_DIALOG, "GameUI/DailyDungeonDialog" },
            { DIALOG_TYPE.GRAVEYARD_DIALOG, "MyCollectionDialog/GraveyardDialogMC" },
            { DIALOG_TYPE.DUNGEON_STATS_DIALOG, "GameUI/DungeonStatsPopup" },
            { DIALOG_TYPE.ACHIEVEMENT_DIALOG, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.ACHIEVEMENTS_SCREEN)},
            { DIALOG_TYPE.ERROR_DIALOG, "GameUI/ErrorDialog" },
            { DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG, "BuildingsOverviewDialog/BuildingsOverviewDialog" },
            { DIALOG_TYPE.UPGRADE_DIALOG, "UpgradeDialog/UpgradeDialog" },
            { DIALOG_TYPE.WORLD_MAP, "GameUI/WorldMapDialog" },
            { DIALOG_TYPE.WORLD_MAP_DUNGEON, "GameUI/WorldMapDialog" },
            { DIALOG_TYPE.PRE_DUNGEON_DIALOG, "GameUI/PreDungeonDialog" },
            { DIALOG_TYPE.TRAINING_DIALOG, "TrainingDialog/TrainingDialog" },
            { DIALOG_TYPE.HERO_VILLAGE_DIALOG, "GameUI/HeroVillage" },
            { DIALOG_TYPE.MISSING_CURRENCIES_DIALOG, "GameUI/MissingCurrencies" },
            { DIALOG_TYPE.STORE_DIALOG, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.SHOP_DIALOG)},
            { DIALOG_TYPE.TUTORIAL_START, "TutorialUI/TutorialStart" },
            { DIALOG_TYPE.TUTORIAL_SELECTHERO, "TutorialUI/TutorialSelectHero" },
            { DIALOG_TYPE.TUTORIAL_ADDRESS, "TutorialUI/TutorialAddress" },
            { DIALOG_TYPE.MESSAGES, "GameUI/QuestDialog" },
            { DIALOG_TYPE.DUNGEON_TELEPORT, "SpecialEncounter/TeleportPanel"},
            { DIALOG_TYPE.TUTORIAL_WORLDPOINTER, "TutorialUI/WorldPointer"},
            { DIALOG_TYPE.TUTORIAL_DEBUGNEXT, "TutorialUI/DebugNext"},
            { DIALOG_TYPE.DUNGEON_VENDOR_DIALOG, "GameUI/shoprobot" },
            { DIALOG_TYPE.BUNDLE_PICKUP_DIALOG, "GameUI/BundlePickup" },
            { DIALOG_TYPE.SET_USERNAME_DIALOG, "GameUI/SetUsername" },
            { DIALOG_TYPE.GENERIC_POPUP_DIALOG, "GameUI/GenericPopup" },
            { DIALOG_TYPE.TUTORIAL_INTRO_CURTAIN, "TutorialUI/TutorialIntro" },
            { DIALOG_TYPE.LEAVE_GAME_DIALOG, "Gameplay/LeaveGame"},
            { DIALOG_TYPE.VIGNETTE, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.VIGNETTE)},
            { DIALOG_TYPE.TUTORIAL_INTRO_SPEECH, "TutorialUI/TutorialIntroSpeech" },
            { DIALOG_TYPE.INTRO_DIALOG, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.INTRO_DIALOG)},
            { DIALOG_TYPE.TUTORIAL_SPEECHBUBBLE, "TutorialUI/TutorialSpeechBubble" },
            { DIALOG_TYPE.DUNGEONKEYS_REFILL_DIALOG, "GameUI/DungeonkeyDialog" },
            { DIALOG_TYPE.INFO_POPUP_DIALOG, "GameUI/InfoPopup" },
            { DIALOG_TYPE.AGE_VERIFICATION_DIALOG, "GameUI/AgeVerification" },
            { DIALOG_TYPE.WING_ENTER_DIALOG, "GameUI/WingEnter" },                
            { DIALOG_TYPE.PURCHASE_AGREEMENT_DIALOG, "GameUI/PurchaseAgreement" },
            { DIALOG_TYPE.LOGIN_PERMISSION, "LoginScreen/LoginPermission" },
            { DIALOG_TYPE.CUTSCENE_UI, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.CUTSCENE_UI)},
            { DIALOG_TYPE.REPLACE_GEM, "GameUI/GemReplace" },
            { DIALOG_TYPE.WING_CHEST_DIALOG, "GameUI/WingChest" },
            { DIALOG_TYPE.RETRY_CONNECTION, "GameUI/RetryConnection" },
            { DIALOG_TYPE.TOY_LOGIN, "LoginScreen/ToyLogin" },
            { DIALOG_TYPE.CREDITS, "GameUI/Credits" },
            { DIALOG_TYPE.INFOMODE, "GameUI/Infomode" },
            { DIALOG_TYPE.INFOMODE_POPUP, "GameUI/InfomodePopup" }, 
            { DIALOG_TYPE.TUTORIAL_STATEMENT, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.TUTORIAL_STATEMENT)},            
            { DIALOG_TYPE.AQUIRED_HERO_POPUP,  ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.AQUIRED_HERO_POPUP)},
            { DIALOG_TYPE.QUANTITY_FACADE_INFO, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.QUANTITY_FACADE)},
            { DIALOG_TYPE.PICKUP_INFO_UI, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.PICKUP_INFO_UI)},
            { DIALOG_TYPE.LEVEL_UP_UI, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.LEVEL_UP_UI)},
            { DIALOG_TYPE.RECRUIT_UI, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.RECRUIT_UI)},
            { DIALOG_TYPE.QUEST_DIALOG, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.QUEST_DIALOG)},
            { DIALOG_TYPE.QUEST_REWARDS_DIALOG, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.QUEST_REWARDS_DIALOG)},
            { DIALOG_TYPE.DAILY_QUEST_UPDATE_UI, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.DAILY_QUEST_UPDATE_UI)},
            { DIALOG_TYPE.DAILY_QUESTS_COMPLETE_REWARD_DIALOG, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.DAILY_QUESTS_COMPLETE_REWARD_DIALOG)},
            { DIALOG_TYPE.TUTORIAL_INFO, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.TUTORIAL_INFO)},
            { DIALOG_TYPE.REDEEM_COUPON_DIALOG, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.REDEEM_COUPON_DIALOG)},
            { DIALOG_TYPE.ELITE_DUNGEON_INFO, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.ELITE_DUNGEON_INFO)},
            { DIALOG_TYPE.TIMED_CHEST_DIALOG, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.TIMED_CHEST_DIALOG)},
            { DIALOG_TYPE.TUTORIAL_SKIP, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.TUTORIAL_SKIP)},
            { DIALOG_TYPE.TUT_CUTSCENE_UI, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.TUT_CUTSCENE_UI)},
            { DIALOG_TYPE.HIGHSCORE_DIALOG,ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.HIGHSCORE_DIALOG)},
            { DIALOG_TYPE.RETRY_ELITE_DUNGEON_UI, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.RETRY_ELITE_DUNGEON_UI)},
            { DIALOG_TYPE.ARENA_GAME_UI, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.ARENA_GAME_UI)},
            { DIALOG_TYPE.GENERIC_PICKUP_UI, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.GENERIC_PICKUP_UI)},
            { DIALOG_TYPE.ARENA_ENTER_UI, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.ARENA_ENTER_UI)},
            { DIALOG_TYPE.ARENA_STATS_DIALOG,ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.ARENA_STATS_DIALOG)},
            { DIALOG_TYPE.ARENA_CLEARED_HIGHSCORE_UI, ComponentPathLoader.GetPath(ComponentPathType.Main, PanelKeyName.ARENA_CLEARED_HIGHSCORE_UI)},
        };

        /// <summary>
        /// Returns BasePath, then the table entry, then an optional suffix. For example, if GAME_UI
        /// is not treated as a shop or store dialog, suffixType stays empty and the result is
        /// NGUI/UI/Dialogs/GameUI/GameUI. A type with no table entry makes the dictionary indexer
        /// throw KeyNotFoundException instead of returning null or a default path.
        /// </summary>
        public static string GetPath(DIALOG_TYPE dialogType)
        {
            // Stays empty unless the shop or store branch below finds a title, so ordinary dialogs
            // get exactly BasePath plus their table entry.
            string suffixType = string.Empty;

            // Only dialogs that ToyUtil classes as shop or store can carry a suffix. SHOP_DIALOG
            // and STORE_DIALOG share one table entry, so this suffix is the only part of the
            // result that can differ between them.
            if (ToyUtil.IsShopOrStoreDialog(dialogType))
            {
                // The title ToyUtil returns for this dialog type becomes the variable tail of the
                // path.
                string toyIndex = ToyUtil.GetShopDialogTitle(dialogType);
                // A null or empty title adds nothing, leaving the plain table path, so a shop or
                // store dialog without a title resolves like any other dialog.
                if (!string.IsNullOrEmpty(toyIndex))
                {
                    // The suffix is an underscore, then ToyUtil.OPEN_QUATE, then the title. For a
                    // title T, the table path gets "_" + OPEN_QUATE + T appended.
                    suffixType = string.Format("_{0}{1}", ToyUtil.OPEN_QUATE, toyIndex);
                }
            }

            // No separator is added between the parts, so table entries must not start with a
            // slash. The suffix attaches straight to the last segment of the entry rather than
            // forming a new folder.
            return string.Format("{0}{1}{2}", BasePath, resourcesDialogPaths[dialogType], suffixType);
        }
    }
}
