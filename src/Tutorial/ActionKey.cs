/*
 * Names tutorial actions and locks by integer key, grouped by game area. Most groups open at an
 * explicit multiple of ten and count up implicitly from there, so a member's value depends on its
 * position in its group. C# accepts duplicate enum values, so a group that grows past ten members
 * would share numbers with the next group without any error. None is 0 and is therefore the
 * default.
 */
using UnityEngine;

namespace Tutorial
{
    public enum ActionKey
    {
        None,

        //Dungeon
        TutorialIntroLock = 10,
        /// <summary>
        /// The dungeon keys from TutorialIntroLock to TutorialHideHeroSwitch all carry explicit
        /// values 10 to 26, so reordering them keeps their numbers.
        /// </summary>
        TutorialDungeonElementsHide = 11,
        TutorialStickHide = 12,
        TutorialPickupHint = 13,
        TutorialBlockOtherSkills = 14,
        TutorialSettingsButtonHide = 15,
        TutorialShowSkipButton = 16,
        TutorialHideSellButton = 17,
        TutorialQuestButtonHide = 18,
        TutorialBlockAttack = 19,
        TutorialBlockMainSkill = 20,
        TutorialBlockDodge = 21,
        TutorialHideDodge = 22,
        TutorialHideSkills = 23,
        TutorialHideAttack = 24,
        TutorialLockInventory = 25,
        TutorialHideHeroSwitch = 26,
        /// <summary>
        /// Members after this count on implicitly, so EquipOtherWeapon is 101 and DodgeHint is 109,
        /// and one more hint here would take 110.
        /// </summary>
        AttackHintPointer = 100,
        EquipOtherWeapon,
        SkillHintPointer,
        DrinkPotion,
        ShootGoblin,
        AttackHintPointerSpiders,
        DefeatBossHint,
        DefeatSpidersHint,
        GotoVillageHint,
        DodgeHint,
        /// <summary>
        /// Jumps to 130, leaving 110 to 129 unused.
        /// </summary>
        StatementBarrels = 130,

        /// <summary>
        /// Stands alone at 180, between the dungeon hints and the village block at 200.
        /// </summary>
        NoHeroInYard = 180,

        //Village
        VillageIntroLock = 200,
        /// <summary>
        /// Counts on from VillageIntroLock = 200, so this is 201 and VillageHeroRecruitIntro is
        /// 204.
        /// </summary>
        VillageIntroActivate,
        VillageHideInfoMode,
        UsernameConfirm,
        VillageHeroRecruitIntro,

        //Keep
        KeepKlick = 230,
        /// <summary>
        /// KeepKlick is 230, so KeepEnter is 231 and KeepHeroAnimationDialogs is 236.
        /// </summary>
        KeepEnter,
        KeepLeave,
        KeepRecruit,
        KeepDialogs,
        KeepHeroAnimation,
        KeepHeroAnimationDialogs,

        //FamilyTree
        FamilyTreeDialogs = 240,
        FamilyTreeKlick,
        FamilyTreeTabObserve,
        FamilyTreeLeave,
        FamilyTreeSelectTab,
        FamilyTreeKlickUpgrade,
        FamilyTreePointers,

        //WeaponSmith
        WeaponSmithDialogs = 250,
        WeaponSmithKlick,
        WeaponSmithEnter,
        WeaponSmithObserve,
        WeaponSmithLeave,
        WeaponSmithRebuild,
        WeaponSmithClickCraft,
        WeaponSmithSelect,
        WeaponSmithBackpackInfo,

        //Worldmap Stuff
        WorldmapDungeon1Dialogs = 260,
        /// <summary>
        /// This block runs from 260 to WorldmapDungeon1Overview at 268, one value short of the
        /// Library block at 270, so two more members would make the second share 270 with
        /// LibraryDialogs.
        /// </summary>
        WorldmapDungeon1Enter,
        WorldmapDungeon1ExitVillage,
        WorldmapDungeon1QuestReward,
        WorldmapDungeon1QuestAccept,
        WorldmapDungeon1EnterWing,
        WorldmapDungeon1ExitDungeon,
        WorldmapDungeon1Select,
        WorldmapDungeon1Overview,

        //Library
        LibraryDialogs = 270,
        LibraryKlick,
        LibraryObserve,
        LibraryLeave,
        LibraryUnlockSkill,
        LibrarySelectTab,
        LibrarySelectSkill,
        LibraryBookActivity,

        //SkillEquip
        SkillEquipDialogs = 280,
        SkillEquipKlick,
        SkillEquipDrag,
        SkillEquipLeave,
        SkillEquipSelectSkills,
        SkillEquipObserve,

        //Achievments
        AchievementsDialogs = 290,
        AchievementsKlickIcon,
        AchievementsKlickReward,
        AchievementsLeave,
        AchievementsLeaveWorldmap,
        
        //Quests
        QuestsDialogs = 300,
        QuestsAccept,
        QuestsInfo,
        QuestsTabSelect,
        QuestsLeaveInfo,

        //FamilyTree hero explanation message
        FamilyTreeSpeechStart = 310,
        /// <summary>
        /// These continue from 310 as 311 to 313, kept apart from the FamilyTree block at 240.
        /// </summary>
        FamilyTreeSpeech1,
        FamilyTreeSpeech2,
        FamilyTreeSpeech3,
        
        //Stash
        StashDialogs = 320,
        StashKlick,
        StashEnter,

        //Shop
        ShopDialogs = 330,
        ShopKlick,
        ShopEnter,
        ShopBuyPotion,
        ShopShowEnterSpeech,
        ShopLeave,
        
        FinishedMessage = 340,
        FinishedPointGate,
        
        //infomode
        InfoModeKlick =350,
        InfoModeDialogs,
        InfoModeExit,
        InfoModeKlickAchievements,
        
        //Statue
        StatueKlick = 360,
        StatueDialogs,
        StatueExit,

        //Training
        TrainingDialogs = 370,
        /// <summary>
        /// Training fills 370 to 377 with TrainingOpened last, and 380 to 389 stay unused before
        /// EquipWeapon at 390.
        /// </summary>
        TrainingKlickHeroes,
        TrainingSelectHero,
        TrainingOpenOverview,
        TrainingOpenTab,
        TrainingOpenTraining,
        TrainingTabObserve,
        TrainingOpened,

        //Equip Weapon
        EquipWeaponDialogs = 390,
        EquipWeaponKlick,
        EquipWeaponEquipWeapon,
        EquipWeaponLeave,
        EquipWeaponSelectWeapon,
        EquipWeaponForceEquip,
        EquipWeaponEquipObserve,
        EquipWeaponSelectObserve,

        //Quest Chain
        ClaimQuestDialogs = 400,
        ClaimQuestKlick,
        ClaimQuestClaim,
        ClaimQuestLeave,

        /// <summary>
        /// A single key at 500, outside any block.
        /// </summary>
        StartRoomLock = 500,

        //Claim Achievements
        ClaimAchievementsDialogs = 600,
        ClaimAchievementsKlick,
        ClaimAchievementsClaim,
        ClaimAchievementsLeave,

        //Worldmap Stuff 2
        WorldmapDungeon2Dialogs = 610,
        /// <summary>
        /// Counts from 610, so WorldmapDungeon2Enter is 611 and WorldmapDungeon2ExitDungeon is 615,
        /// an order unlike the first worldmap block.
        /// </summary>
        WorldmapDungeon2Enter,
        WorldmapDungeon2ExitVillage,
        WorldmapDungeon2Select,
        WorldmapDungeon2Overview,
        WorldmapDungeon2ExitDungeon,

        //Chest Tutorial
        ChestTutorialDialogs = 620,
        ChestTutorialKlick,
        ChestTutorialHideButton,

        //SkillEquip Passive
        SkillEquipPassiveDialogs = 630,
        SkillEquipPassiveKlick,
        SkillEquipPassiveDrag,
        SkillEquipPassiveLeave,
        SkillEquipPassiveSelectSkills,
        SkillEquipPassiveObserve,
        SkillEquipPassiveVillage,

        //SkillEquip Ultimate
        SkillEquipUltimateDialogs = 640,
        SkillEquipUltimateKlick,
        SkillEquipUltimateDrag,
        SkillEquipUltimateLeave,
        SkillEquipUltimateSelectSkills,
        SkillEquipUltimateObserve,
        /// <summary>
        /// This last member is 646, counting from SkillEquipUltimateDialogs = 640, so a key
        /// appended after it becomes 647.
        /// </summary>
        SkillEquipUltimateVillage
    }
}
