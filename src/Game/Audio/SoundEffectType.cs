/*
 * Gives every sound effect, music track and ambient sound an explicit integer, grouped by category
 * into separate ranges. Attacks sit below 200, intro at 800, gameplay at 900, UI from 1000,
 * jingles from 1200 and village from 1300. Music starts at 2000, ambient at 2100, skills at 2200
 * and misc at 2500. NPCs use the 3000s, heroes the 4000s and the world map from 5000. Because each
 * value is written out, a member's number does not depend on its position, so new members can be
 * added into a range without shifting any other.
 */
namespace Game.Audio
{
public enum SoundEffectType
{
   /// <summary>
   /// Zero is the default for any enum, so an unassigned SoundEffectType field or
   /// default(SoundEffectType) reads as None.
   /// </summary>
   None = 0,

    // Attack ---------------------------
    // Hit
    AttackHitBlade1H = 1,
    /// <summary>
    /// Weapon and magic hits use 1 to 26 with no gaps. The elemental magic hits run 17 to 23,
    /// separate from AttackMagicMiss at 14 and AttackShootMagic at 16.
    /// </summary>
    AttackHitBlade2H = 2,
    AttackHitBlunt1H = 3,
    AttackHitBlunt2H = 4,
    AttackSwoosh1H = 5,
    AttackSwoosh2H = 6,
    AttackBow = 7,
    AttackCrossBow = 8,
    AttackHitProjectile = 9,
    AttackHitFist = 10,
    AttackSwooshFist = 11,
    AttackWand = 12,
    AttackStaff = 13,
    AttackMagicMiss = 14,
    AttackShieldBlock = 15,
    AttackShootMagic = 16,
    AttackHitMagicArcane = 17,
    AttackHitMagicHoly = 18,
    AttackHitMagicPoison = 19,
    AttackHitMagicFire = 20,
    AttackHitMagicFrost = 21,
    AttackHitMagicIce = 22,
    AttackHitMagicLightning = 23,
    AttackHitMightyImpact = 24,
    AttackGolemStomp = 25,
    AttackHitGuitar = 26,

    //Enemy Killed Hitstop
    AttackEnemyKilledS = 101,
    /// <summary>
    /// The killed-enemy pair starts a new run at 101, leaving 27 to 100 without members. Casting
    /// such a number, for example (SoundEffectType)50, converts without error but matches no
    /// member.
    /// </summary>
    AttackEnemyKilledM = 102,
    //End Attack ------------------------

    //Intro ------------------------------
    IntroSmashCastle    = 800,
    /// <summary>
    /// The three intro sounds take 800 to 802. The gameplay group after them holds only Footsteps
    /// at 900.
    /// </summary>
    IntroSmashHeroes    = 801,
    IntroSmashWoods     = 802,
    //End Intro --------------------------

    //Gameplay ---------------------------
    // Misc
    Footsteps = 900,

    //End Gameplay -----------------------

    //Item and Specatcle related ui elements ---------
    UIPickupGold = 1000,
    /// <summary>
    /// Pickup sounds run 1000 to 1004. Drops, potions, buttons and the other UI sounds continue in
    /// one unbroken run up to 1043.
    /// </summary>
    UIPickupSouls = 1001,
    UIPickupItem = 1002,
    UIPickupCubelet = 1003,
    UIPickupPotion = 1004,
    UIDropItemEpic = 1005,
    UIDropItemLegendary = 1006,
    UIDrinkPotion = 1007,
    UICameraSwoosh = 1008,
    UIButtonClick = 1009,
    UIButtonExit = 1010,
    UIUnequipItem = 1011,
    UIPayGold = 1012,
    UIPaySouls = 1013,
    UIPaySkulls = 1014,
    UICubeletSelect = 1015,
    /// <summary>
    /// The two _DONOTUSE map entries still occupy 1016 and 1017. WorldMapDungeonUnlock and
    /// WorldMapDungeonUnlockSteps are separate members at 5001 and 5002.
    /// </summary>
    UIMapDungeonUnlockSteps_DONOTUSE = 1016,
    UIMapDungeonUnlock_DONOTUSE = 1017,
    UICraftingSmithing = 1018,
    UICraftingAlchemy = 1019,
    UICriticalHit = 1020,
    UIUltimateCharged = 1021,
    UINotEnoughCharge = 1022,
    UIResourceFull = 1023,
    UILowHealth = 1024,
    UIEnemyEncounterEnds = 1025,

    //Meter
    UIComboMeterLevel1 = 1026,
    /// <summary>
    /// Combo meter levels are consecutive, so level n is 1025 + n. Level 1 is 1026 and level 5 is
    /// 1030, and UIComboMeterPhrase follows at 1031.
    /// </summary>
    UIComboMeterLevel2 = 1027,
    UIComboMeterLevel3 = 1028,
    UIComboMeterLevel4 = 1029,
    UIComboMeterLevel5 = 1030,
    UIComboMeterPhrase = 1031,

    UITextScrollShort = 1032,
    UITextScrollLong = 1033,
    /// <summary>
    /// The _DONOTUSE zoom entries hold 1034 and 1035, while WorldMapZoomIn and WorldMapZommOut are
    /// separate members at 5003 and 5004.
    /// </summary>
    UIMapDungeonZoomIn_DONOTUSE = 1034,
    UIMapDungeonZoomOut_DONOTUSE = 1035,
    UIButtonMain = 1036,
    // NEW OF DEC 2012
    UIEquipItem = 1037,
    /// <summary>
    /// The crafting animation runs Go, Loop, Finish and Explosion at 1038 to 1041, right after
    /// UIEquipItem at 1037.
    /// </summary>
    UICraftingAnimGo = 1038,
    UICraftingAnimLoop = 1039,
    UICraftingAnimFinish = 1040,

    UICraftingAnimExplosion = 1041,
    UIProgressBarRing = 1042,
    UIStarAppearsPing = 1043,
    // end new

    // Jingle
    UIJingleFloorComplete = 1201,
    /// <summary>
    /// Jingles start at 1201, leaving 1044 to 1200 without members, and run with no gaps to
    /// UIJingleTimeUp at 1218.
    /// </summary>
    UIJingleWingComplete = 1202,
    UIJingleDungeonComplete = 1203,
    UIJingleQuestReceived = 1204,
    UIJingleQuestCompleted = 1205,
    UIJingleTraitUnlocked = 1206,
    UIJingleCraftingSuccess = 1207,
    UIJingleBossDefeat = 1208,
    UIJingleChatMessage = 1209,
    UIJingleItemReceived = 1210,
    UIJingleMessageReceived = 1211,
    UIJingleLevelUp = 1212,
    UIJingleDied = 1213,
    UIJingleBossAppears = 1214,
    UIJingleBeep = 1215,
    UIJingleEndBeep = 1216,
    UIJingleStartFight = 1217,
    UIJingleTimeUp = 1218,

    //Village ---------------------------
    VillageDailyDungeon = 1301,
    /// <summary>
    /// Village building sounds run 1301 to 1316. Upgrade, class selection and village ambience
    /// continue from 1317 to 1323.
    /// </summary>
    VillageGraveyard = 1302,
    VillageAlchemyTower = 1303,
    VillageLibrary = 1304,
    VillageKeep = 1305,
    VillageFamilyTree = 1306,
    VillageJewelery = 1307,
    VillageWeaponSmith = 1308,
    VillageArmorSmith = 1309,
    VillageCubeVault = 1310,
    VillageSoulStorage = 1311,
    VillageGate = 1312,
    VillageGoldVault = 1313,
    VillageStash = 1314,
    VillageShop = 1315,
    VillageAchievements = 1316,

    VillageUpgradeSuccess = 1317,
    VillageRogueSelected = 1318,
    VillageWarriorSelected = 1319,
    VillageMageSelected = 1320,
    VillageAmbientWaves = 1321,
    VillageAmbientShop = 1322,
    VillageAmbientShopPipe = 1323,
    //End Village -------------------

    // Music -----------
    MusicIntro = 2001,
    /// <summary>
    /// Music skips 2006 to 2010. The intro, village, map and start-room tracks use 2001 to 2005,
    /// and the area and boss tracks start at 2011.
    /// </summary>
    MusicVillage = 2002,
    MusicWorldMap = 2003,
    MusicIntroLoop2 = 2004,
    MusicStartroom = 2005,
    MusicCrypt = 2011,
    MusicMagma = 2012,
    MusicIce = 2013,
    MusicVault = 2014,
    MusicSwamp = 2015,
    MusicTutorial = 2016,
    MusicForest = 2017,
    MusicBoss = 2018,
    MusicPirate = 2019,

    // Ambient ---------
    AmbientCrypt = 2101,
    /// <summary>
    /// Ambient sounds come in pairs per area: the plain entry takes an odd value and its one-shot
    /// the next even one. For example, AmbientIce is 2105 and AmbientIceOneShot is 2106, through
    /// AmbientPirate at 2115 and 2116.
    /// </summary>
    AmbientCryptOneShot = 2102,
    AmbientMagma = 2103,
    AmbientMagmaOneShot = 2104,
    AmbientIce = 2105,
    AmbientIceOneShot = 2106,
    AmbientVault = 2107,
    AmbientVaultOneShot = 2108,
    AmbientSwamp = 2109,
    AmbientSwampOneShot = 2110,
    AmbientForest = 2111,
    AmbientForestOneShot = 2112,
    AmbientTutorial = 2113,
    AmbientTutorialOneShot = 2114,
    AmbientPirate = 2115,
    AmbientPirateOneShot = 2116,

    // Skill -----------
    // 
    SkillWhirlwind = 2201,
    /// <summary>
    /// Skill sounds run 2201 to 2221. Some skills have two phases with separate values, such as the
    /// dragonbreath start and loop at 2204 and 2205.
    /// </summary>
    SkillBattleLeap = 2202,    
    SkillBlizzard = 2203,
    SkillDragonbreathStart = 2204,
    SkillDragonbreathLoop = 2205,
    SkillExplosiveShieldStart = 2206,
    SkillExplosiveShieldEnd = 2207,
    SkillTrapPlace = 2208,
    SkillTrapFire = 2209,
    SkillTrapFrost = 2210,
    SkillTrapPoison = 2211,
    SkillNovaFrost = 2212,
    SkillDartPoison = 2213,
    SkillSlice = 2214,
    /// <summary>
    /// SkillBlizzard3 at 2215 is its own member, twelve values away from SkillBlizzard at 2203.
    /// </summary>
    SkillBlizzard3 = 2215,
    SkillStomp = 2216,
    SkillAdrenalineRush = 2217,
    SkillFrostBite = 2218,
    SkillGiantShout = 2219,
    SkillHolyAura = 2220,
    SkillDodgeRoll = 2221,
    // End Skill -------

    // Misc ---------------
    MiscBreakWood = 2500,
    /// <summary>
    /// Breakable props use 2500 to 2503. Trap sounds appear in two places: 2504 to 2509 and 2537 to
    /// 2538.
    /// </summary>
    MiscBreakClay = 2501,
    MiscBreakMushroom = 2502,
    MiscBreakDrums= 2503,
    MiscTrapSpikes = 2504,
    MiscTrapAxeSwing = 2505,
    MiscTrapSmokeSpray = 2506,
    MiscTrapSmokeBurst = 2507,
    MiscTrapFireBurst=2508,
    MiscTrapAxeFloor = 2509,
    MiscFountain= 2510,
    MiscTeleporterAction = 2511,
    MiscCreakingBridge =2512,
    MiscExitSwamp = 2513,
    MiscExitCrypt = 2514,
    MiscExitIceFortress = 2515,
    MiscExitLava = 2516,
    MiscExitVault = 2517,
    MiscBossGateSwamp = 2518,
    MiscBossGateCrypt = 2519,
    MiscBossGateIceFortress = 2520,
    MiscBossGateLava = 2521,
    MiscBossGateVault = 2522,
    /// <summary>
    /// Boss gates cover six areas, 2518 to 2523 including Forest. The exits at 2513 to 2517 cover
    /// five areas and have no forest entry.
    /// </summary>
    MiscBossGateForest = 2523,    
    MiscChestUnlock = 2524,
    MiscChestOpen = 2525,
    MiscTorchFire =2526,
    MiscHammerPound = 2527,
    MiscForgeFire=2528,
    MiscTeleporterIdle=2529,
    MiscWavingBanner=2530,
    MiscTorchFlicker=2531,
    MiscBearCave=2532,
    MiscCauldron=2533,
    MiscGhostBridge=2534,
    MiscPond=2535,
    MiscTavern=2536,
    MiscTrapLogsSwing=2537,
    MiscTrapVine=2538,
    MiscWindmill=2539,
    MiscWitchHouse=2540,
    /// <summary>
    /// The four elite effects take 2541 to 2544, and the audience cheer and boo follow at 2545 and
    /// 2546.
    /// </summary>
    MiscEliteWall = 2541,
    MiscEliteMagma = 2542,
    MiscEliteSandstorm = 2543,
    MiscEliteFreeze = 2544,

    MiscAudienceCheer = 2545,
    MiscAudienceBoo = 2546,

    //End Misc -------------

    //NPC ---------------------------------------

    // Goblin -------------
    GoblinAttack = 3001,
    /// <summary>
    /// Most creatures in the 3001 to 3049 run get three consecutive values in the order Attack,
    /// Hit, Engage; Goblin, for example, is 3001 to 3003.
    /// </summary>
    GoblinHit = 3002,
    GoblinEngage = 3003,

    // GoblinWarlock ------
    GoblinWarlockAttack = 3004,
    GoblinWarlockHit = 3005,
    GoblinWarlockEngage = 3006,

    // Orc -------------
    OrcAttack = 3007,
    OrcHit = 3008,
    OrcEngage = 3009,
   
    // Reaper -------------
    ReaperAttack = 3010,
    ReaperHit = 3011,
    ReaperEngage = 3012,

    // Skeleton ------------
    SkeletonEngage = 3013,

    // Spider ------------
    SpiderAttack = 3014,
    SpiderHit = 3015,
    SpiderEngage = 3016,

    // Wraith ------------
    WraithAttack = 3017,
    /// <summary>
    /// Wraith has only Attack and Hit (3017 and 3018), and Skeleton before it has only Engage
    /// (3013), so these runs are shorter than three.
    /// </summary>
    WraithHit = 3018,

    // Zombie ------------
    ZombieAttack = 3019,
    ZombieHit = 3020,
    ZombieEngage = 3021,

    // VikingDwarf ---------
    VikingDwarfAttack = 3022,
    VikingDwarfHit = 3023,
    VikingDwarfEngage = 3024,

    // Lizard ---------
    LizardAttack = 3025,
    LizardHit = 3026,
    LizardEngage = 3027,

    // Spider2 ---------
    SpiderSmallAttack = 3028,
    SpiderSmallHit = 3029,
    SpiderSmallEngage = 3030,

    // Golem ---------
    GolemAttack = 3031,
    GolemHit = 3032,
    GolemEngage = 3033,

    // Blacksmith ---------
    BlacksmithAttack = 3034,
    BlacksmithHit = 3035,
    BlacksmithEngage = 3036,
    /// <summary>
    /// Blacksmith has a fourth value, Chainsaw at 3037, so SwampBoss starts at 3038.
    /// </summary>
    BlacksmithChainsaw = 3037,

    // Swampboss ---------
    SwampBossAttack = 3038,
    SwampBossHit = 3039,
    SwampBossEngage = 3040,
    
    // Bear ---------
    BearAttack = 3041,
    BearHit = 3042,
    BearEngage = 3043,

    // FrostQueen ---------
    FrostQueenAttack = 3044,
    FrostQueenHit = 3045,
    FrostQueenEngage = 3046,

    // ScorpionKing ---------
    ScorpionKingAttack = 3047,
    ScorpionKingHit = 3048,
    ScorpionKingEngage = 3049,

    // Specific new -------

    FrostQueenHorn   = 3050,
    /// <summary>
    /// From 3050 the order changes. Single shouts and horns come first, then each creature uses
    /// Attack, Engage, Hit, for example BatAttack 3054, BatEngage 3055 and BatHit 3056.
    /// </summary>
    SwampBossShout   = 3051,
    ScorpionKingShout = 3052,
    GoblinCrazyEngage = 3053,
    BatAttack = 3054,
    BatEngage = 3055,
    BatHit = 3056,
    MothAttack = 3057,
    MothEngage = 3058,
    MothHit = 3059,
    MushroomGolemAttack = 3060,
    MushroomGolemEngage = 3061,
    MushroomGolemHit = 3062,
    WerewolfAttack = 3063,
    WerewolfEngage = 3064,
    WerewolfHit = 3065,
    WitchAttack = 3066,
    WitchEngage = 3067,
    WitchHit = 3068,
    WitchBossAttack = 3069,
    WitchBossEngage = 3070,
    WitchBossHit = 3071,
    /// <summary>
    /// WitchBossDie takes 3072 inside this run, not a 39xx value beside the other Die entries.
    /// </summary>
    WitchBossDie = 3072,
//-------------------

    // Dungeon Vendor ------
    DungeonVendorGreet = 3800,
    /// <summary>
    /// Dungeon vendor sounds sit at 3800 to 3805, well apart from the creature run.
    /// </summary>
    DungeonVendorRandom = 3801,
    DungeonVendorSold = 3802,
    DungeonVendorBoar = 3803,
    DungeonVendorEat = 3804,
    DungeonVendorApproached = 3805,

    // Death ---------
    ReaperDie = 3900,
    /// <summary>
    /// ReaperDie and the four boss deaths occupy 3900 to 3904.
    /// </summary>
    BlacksmithDie = 3901,
    SwampBossDie = 3902,
    FrostQueenDie = 3903,
    ScorpionKingDie = 3904,

    // NPC
    //Hero ----------------------------------------
    //Hero Core ---------
    HeroSounds = 4000,
    /// <summary>
    /// HeroSounds at 4000 heads twelve HeroCurrent lines, 4001 to 4012, in their own order.
    /// Greeting is 4001 here but sixth within each voice block below.
    /// </summary>
    HeroCurrentGreeting = 4001,
    HeroCurrentImpulse = 4002,
    HeroCurrentSuccess = 4003,
    HeroCurrentCheeringSuccess = 4004,
    HeroCurrentDiscover = 4005,
    HeroCurrentStrikeWeapon = 4006,
    HeroCurrentTakeDamage = 4007,
    HeroCurrentCastEnergy = 4008,
    HeroCurrentChargeCastEnergy = 4009,
    HeroCurrentAngry  = 4010,
    HeroCurrentIdle = 4011,
    HeroCurrentSad = 4012,
  

    // Hero Types ---------
    HeroTypeSounds = 4100,
    /// <summary>
    /// HeroTypeSounds at 4100 is followed by eight voice blocks of twelve lines each: female first,
    /// then male, moods in the order Angry, Derpy, Happy, Neutral, and lines in alphabetical order.
    /// The value is 4101 + 48 × gender + 12 × mood + line, all counted from zero. For example,
    /// HeroFemaleHappyGreeting is 4101 + 0 + 24 + 5 = 4130.
    /// </summary>
    HeroFemaleAngryAngry = 4101,
    HeroFemaleAngryCastEnergy = 4102,
    HeroFemaleAngryChargeCastEnergy = 4103,
    HeroFemaleAngryCheeringSuccess = 4104,
    HeroFemaleAngryDiscover = 4105,
    HeroFemaleAngryGreeting = 4106,
    HeroFemaleAngryIdle = 4107,
    HeroFemaleAngryImpulse = 4108,
    HeroFemaleAngrySad = 4109,
    HeroFemaleAngryStrikeWeapon = 4110,
    HeroFemaleAngrySuccess = 4111,
    HeroFemaleAngryTakeDamage = 4112,
    HeroFemaleDerpyAngry = 4113,
    HeroFemaleDerpyCastEnergy = 4114,
    HeroFemaleDerpyChargeCastEnergy = 4115,
    HeroFemaleDerpyCheeringSuccess = 4116,
    HeroFemaleDerpyDiscover = 4117,
    HeroFemaleDerpyGreeting = 4118,
    HeroFemaleDerpyIdle = 4119,
    HeroFemaleDerpyImpulse = 4120,
    HeroFemaleDerpySad = 4121,
    HeroFemaleDerpyStrikeWeapon = 4122,
    HeroFemaleDerpySuccess = 4123,
    HeroFemaleDerpyTakeDamage = 4124,
    HeroFemaleHappyAngry = 4125,
    HeroFemaleHappyCastEnergy = 4126,
    HeroFemaleHappyChargeCastEnergy = 4127,
    HeroFemaleHappyCheeringSuccess = 4128,
    HeroFemaleHappyDiscover = 4129,
    HeroFemaleHappyGreeting = 4130,
    HeroFemaleHappyIdle = 4131,
    HeroFemaleHappyImpulse = 4132,
    HeroFemaleHappySad = 4133,
    HeroFemaleHappyStrikeWeapon = 4134,
    HeroFemaleHappySuccess = 4135,
    HeroFemaleHappyTakeDamage = 4136,
    HeroFemaleNeutralAngry = 4137,
    HeroFemaleNeutralCastEnergy = 4138,
    HeroFemaleNeutralChargeCastEnergy = 4139,
    HeroFemaleNeutralCheeringSuccess = 4140,
    HeroFemaleNeutralDiscover = 4141,
    HeroFemaleNeutralGreeting = 4142,
    HeroFemaleNeutralIdle = 4143,
    HeroFemaleNeutralImpulse = 4144,
    HeroFemaleNeutralSad = 4145,
    HeroFemaleNeutralStrikeWeapon = 4146,
    HeroFemaleNeutralSuccess = 4147,
    HeroFemaleNeutralTakeDamage = 4148,
    /// <summary>
    /// The male blocks start at 4149, exactly 48 above HeroFemaleAngryAngry at 4101.
    /// </summary>
    HeroMaleAngryAngry = 4149,
    HeroMaleAngryCastEnergy = 4150,
    HeroMaleAngryChargeCastEnergy = 4151,
    HeroMaleAngryCheeringSuccess = 4152,
    HeroMaleAngryDiscover = 4153,
    HeroMaleAngryGreeting = 4154,
    HeroMaleAngryIdle = 4155,
    HeroMaleAngryImpulse = 4156,
    HeroMaleAngrySad = 4157,
    HeroMaleAngryStrikeWeapon = 4158,
    HeroMaleAngrySuccess = 4159,
    HeroMaleAngryTakeDamage = 4160,
    HeroMaleDerpyAngry = 4161,
    HeroMaleDerpyCastEnergy = 4162,
    HeroMaleDerpyChargeCastEnergy = 4163,
    HeroMaleDerpyCheeringSuccess = 4164,
    HeroMaleDerpyDiscover = 4165,
    HeroMaleDerpyGreeting = 4166,
    HeroMaleDerpyIdle = 4167,
    HeroMaleDerpyImpulse = 4168,
    HeroMaleDerpySad = 4169,
    HeroMaleDerpyStrikeWeapon = 4170,
    HeroMaleDerpySuccess = 4171,
    HeroMaleDerpyTakeDamage = 4172,
    HeroMaleHappyAngry = 4173,
    HeroMaleHappyCastEnergy = 4174,
    HeroMaleHappyChargeCastEnergy = 4175,
    HeroMaleHappyCheeringSuccess = 4176,
    HeroMaleHappyDiscover = 4177,
    HeroMaleHappyGreeting = 4178,
    HeroMaleHappyIdle = 4179,
    HeroMaleHappyImpulse = 4180,
    HeroMaleHappySad = 4181,
    HeroMaleHappyStrikeWeapon = 4182,
    HeroMaleHappySuccess = 4183,
    HeroMaleHappyTakeDamage = 4184,
    HeroMaleNeutralAngry = 4185,
    HeroMaleNeutralCastEnergy = 4186,
    HeroMaleNeutralChargeCastEnergy = 4187,
    HeroMaleNeutralCheeringSuccess = 4188,
    HeroMaleNeutralDiscover = 4189,
    HeroMaleNeutralGreeting = 4190,
    HeroMaleNeutralIdle = 4191,
    HeroMaleNeutralImpulse = 4192,
    HeroMaleNeutralSad = 4193,
    HeroMaleNeutralStrikeWeapon = 4194,
    HeroMaleNeutralSuccess = 4195,
    HeroMaleNeutralTakeDamage = 4196,
    // End Hero -------------------------------

    //World Map -------------------------------
    WorldMap = 5000,
    /// <summary>
    /// World map sounds begin with WorldMap itself at 5000, followed by unlock, unlock steps and
    /// the two zoom entries at 5001 to 5004.
    /// </summary>
    WorldMapDungeonUnlock = 5001,
    WorldMapDungeonUnlockSteps = 5002,
    WorldMapZoomIn = 5003,
    WorldMapZommOut = 5004,
    //Ambient World Map -----
    WorldMapToughAmbient = 5005,
    /// <summary>
    /// World map ambients pair up like the area ambients, plain entry odd and one-shot even. They
    /// run Tough, Hard, Brutal, Nightmare, Insane, Hell from 5005 to 5016.
    /// </summary>
    WorldMapToughAmbientOneShot = 5006,
    WorldMapHardAmbient = 5007,
    WorldMapHardAmbientOneShot = 5008,
    WorldMapBrutalAmbient = 5009,
    WorldMapBrutalAmbientOneShot = 5010,
    WorldMapNightmareAmbient = 5011,
    WorldMapNightmareAmbientOneShot = 5012,
    WorldMapInsaneAmbient = 5013,
    WorldMapInsaneAmbientOneShot = 5014,
    WorldMapHellAmbient = 5015,
    WorldMapHellAmbientOneShot = 5016,
    /// <summary>
    /// Hell alone has a second one-shot at 5017, which has no plain entry paired with it.
    /// </summary>
    WorldMapHellAmbientOneShot2 = 5017,
    //-----------------------
    // end World Map-------------------------------
}
}
