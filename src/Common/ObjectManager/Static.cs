/*
 * Holds the game's static data tables (one loader object per blueprint kind, plus the player
 * settings and AI parameters) and exposes each one through a read-only property. A bundle must be
 * given to SetBundle before loading. LoadBlueprints then runs each loader in a fixed order through
 * ThreadUtil.PlayFunc, yielding between them so a coroutine can drive it. It finishes by
 * deserializing the player settings JSON and loading the AI parameters. ReadText and ReadBytes
 * look names up only in that bundle and throw FileNotFoundException when the bundle is absent or
 * lacks the asset. ReleaseBundle unloads the bundle and clears it, so SetBundle can accept a new
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Blueprint.Factory;
using Common.Dungeon;
using Common.Item;
using Common.Util;
using Common.Hero;
using Common.Progression;
using Game.AI;
using Game.Core;
using Game.NPC;
using Game.Skill;
using UIManagement;
using UnityEngine;
using Village.Alchemist;
using Village.Buildings;
using Village.Crafting;
using Village.Crafting.Cost;
using Village.Familytree;
using Village.TimedChests;

namespace Common.ObjectManager
{
	public class Static
	{
		/// <summary>
		/// The only asset source. It is null until SetBundle runs and again after ReleaseBundle,
		/// and while it is null every ReadText or ReadBytes call throws.
		/// </summary>
		private AssetBundle _assetBundle;

		/// <summary>
		/// Starts as an empty settings object so PlayerSettings is usable before loading.
		/// LoadBlueprints replaces the field with a new deserialized instance, so references taken
		/// earlier still point at the old, empty object.
		/// </summary>
		protected PlayerSettings PlayerConfig = new PlayerSettings();
		protected SkillInfo Skills = new SkillInfo();
		protected CraftingCostInfo CraftingCosts = new CraftingCostInfo();
		protected ItemFactory Items = new ItemFactory();
		protected CostumeFactory Costumes = new CostumeFactory();
		protected TraitPathFactory TraitPaths = new TraitPathFactory();
		protected SpecialTraitFactory SpecialTraits = new SpecialTraitFactory();
		protected RecipeFactory Recipes = new RecipeFactory();
		protected RecipeCosts RecipeCostTable = new RecipeCosts();
		protected DungeonFactory Dungeons = new DungeonFactory();
		protected DungeonProgressionLoader DungeonProgression = new DungeonProgressionLoader();
		protected HeroClassProperties HeroClasses = new HeroClassProperties();
		protected NPCSkillFactory NpcSkills = new NPCSkillFactory();
		protected NPCAttackFactory NpcAttacks = new NPCAttackFactory();
		protected NPCFactory Npcs = new NPCFactory();
		protected ItemVariationInfo ItemVariations = new ItemVariationInfo();
		protected EnemyGroups EnemyGroupTable = new EnemyGroups();
		protected DungeonEnemyInfo DungeonEnemies = new DungeonEnemyInfo();
		protected BuildingFactory Buildings = new BuildingFactory();
		protected OrbDefinitionInfo OrbDefinitions = new OrbDefinitionInfo();
		protected HeroTraitFactory HeroTraits = new HeroTraitFactory();
		protected DeviceUIScaleCorrections UiScaleCorrections = new DeviceUIScaleCorrections();
		protected WeaponComboInfo WeaponCombos = new WeaponComboInfo();
		protected DailyQuestSettingsInfo DailyQuests = new DailyQuestSettingsInfo();
		protected CubeletConversions CubeletConversionTable = new CubeletConversions();
		protected GemInfo Gems = new GemInfo();
		protected TimedChestInfo TimedChests = new TimedChestInfo();
		protected EliteDungeonWallTimingInfo EliteWallTimings = new EliteDungeonWallTimingInfo();
		/// <summary>
		/// Unlike the other tables, this field has no initializer, so AIManagerParams returns its
		/// default value until LoadBlueprints reaches its last step.
		/// </summary>
		protected AIManager.AIManagerParams AiParams;
		protected ChestInfo Chests = new ChestInfo();
		protected HeroXp HeroExperience = new HeroXp();
		protected PlayerLevels PlayerLevelTable = new PlayerLevels();

		/// <summary>The data file of the player settings (the dungeon keys' refill...).</summary>
		public const string PlayerSettingsFile = "PlayerSettings";

		public PlayerSettings PlayerSettings { get { return PlayerConfig; } }
		public SkillInfo SkillInfo       { get { return Skills; } }
		public CraftingCostInfo CostInfo { get { return CraftingCosts; } }
		public ItemFactory ItemFactory   { get { return Items; } }
		public CostumeFactory CostumeFactory   { get { return Costumes; } }
		public TraitPathFactory TraitPathFactory   { get { return TraitPaths; } }
		public SpecialTraitFactory SpecialTraitFactory   { get { return SpecialTraits; } }
		public RecipeFactory RecipeFactory   { get { return Recipes; } }
		public RecipeCosts     RecipeCost     { get { return RecipeCostTable; } }
		public DungeonFactory DungeonFactory   { get { return Dungeons; }}
		public DungeonProgressionLoader DungeonProgressionLoader { get { return DungeonProgression; }}
		public HeroClassProperties HeroClassProperties { get { return HeroClasses; }}
		public NPCSkillFactory NPCSkillFactory   { get { return NpcSkills; }}
		public NPCAttackFactory NPCAttackFactory { get { return NpcAttacks; }}
		public NPCFactory NPCFactory   { get { return Npcs; }}
		public ItemVariationInfo ItemVariationInfo  { get { return ItemVariations; }}
		public EnemyGroups EnemyGroups  { get { return EnemyGroupTable; }}
		public DungeonEnemyInfo DungeonEnemyInfo  { get { return DungeonEnemies; }}
		public BuildingFactory BuildingInfo { get { return Buildings; }}
		public OrbDefinitionInfo OrbDefinitionInfo { get { return OrbDefinitions; }}
		public HeroTraitFactory HeroTraitFactory { get { return HeroTraits; }}
		public DeviceUIScaleCorrections DeviceUIScaleCorrections { get { return UiScaleCorrections; }}
		public WeaponComboInfo WeaponComboInfo { get { return WeaponCombos; } }
		public DailyQuestSettingsInfo DailyQuestSettingsInfo { get { return DailyQuests; } }
		public CubeletConversions CubeletConversions { get { return CubeletConversionTable; } }
		public GemInfo GemInfo { get { return Gems; } }
		public TimedChestInfo TimedChestInfo { get { return TimedChests; } }
		public EliteDungeonWallTimingInfo EliteDungeonWallTimingInfo { get { return EliteWallTimings; } }
		public AIManager.AIManagerParams AIManagerParams { get { return AiParams; } }
		public ChestInfo ChestInfo { get { return Chests; } }
		public HeroXp HeroXp { get { return HeroExperience; } }
		public PlayerLevels PlayerLevels { get { return PlayerLevelTable; } }



		/// <summary>
		/// Callers must step this coroutine to its end. If it stops early, later tables stay
		/// unloaded and PlayerConfig and AiParams keep their previous values. A missing settings
		/// asset throws only at the final step, after every loader has run.
		/// </summary>
		public IEnumerator LoadBlueprints()
		{
            // Lists every loader field except PlayerConfig and AiParams, which are loaded after
            // the loop. A new table needs a field, a property and an entry here.
            List<BlueprintLoader> bpProviders = new List<BlueprintLoader>()
            {
                Skills,
                CraftingCosts,
                Items,
                Costumes,
                TraitPaths,
                SpecialTraits,
                Recipes,
                RecipeCostTable,
                Dungeons,
                DungeonProgression,
                HeroClasses,
                NpcSkills,
                NpcAttacks,
                Npcs,
                ItemVariations,
				EnemyGroupTable,
				DungeonEnemies,
				Buildings,
				OrbDefinitions,
				HeroTraits,
				UiScaleCorrections,
				WeaponCombos,
				DailyQuests,
				CubeletConversionTable,
				Gems,
				TimedChests,
				EliteWallTimings,
                Chests,
				HeroExperience,
				PlayerLevelTable,
            };

			foreach (BlueprintLoader loader in bpProviders)
			{
				// The result of PlayFunc is yielded before the next loader starts, so the loaders
				// run one after another in list order.
				yield return ThreadUtil.PlayFunc(loader.LoadBlueprint);
			}
			// Newtonsoft leaves members that are absent from the JSON at their initializers, so
			// dictionaries the file omits start empty rather than null.
			PlayerConfig = Newtonsoft.Json.JsonConvert.DeserializeObject<PlayerSettings>(ReadText(PlayerSettingsFile));
			AiParams = AIManager.AIManagerParams.LoadFromJson();
		}

		/// <summary>
		/// Returns the asset's text. No other source is tried if the bundle read fails.
		/// </summary>
		public string ReadText(string fileName)
		{
			TextAsset asset = LoadAsset(fileName);
            if (asset != null)
            {
				return asset.text;
            }
            else
            {
				throw new FileNotFoundException("Unable to load: "+fileName);
            }
		}
		
		/// <summary>
		/// Same lookup as ReadText, but returns the raw bytes of the asset.
		/// </summary>
		public byte[] ReadBytes(string fileName)
		{
			TextAsset asset = LoadAsset(fileName);
			if (asset != null)
			{
				return asset.bytes;
			}
			else
			{
				throw new FileNotFoundException("Unable to load: " + fileName);
			}
		}

		/// <summary>
		/// Resolves names solely through the bundle.
		/// </summary>
		private TextAsset LoadAsset(string name)
		{
			TextAsset asset = LoadFromBundle(name);

			return asset;
		}

		private TextAsset LoadFromBundle(string name)
		{
			// Also returns null when the bundle has no asset of that name or the asset is not a
			// TextAsset, because "as" yields null on a type mismatch.
			if (_assetBundle != null)
			{
				return _assetBundle.Load(name) as TextAsset;
			}
			else
			{
				return null;
			}
		}

		private TextAsset LoadFromJson(string name)
		{
			return ResourceUtil.Load<TextAsset>(JSONUtil.CanonicalFileName(name), false);
		}

		private byte[] LoadFromJsonBytes(string name)
		{
			// Encodes the bundle text as UTF-8, so this throws whenever ReadText does.
			return System.Text.Encoding.UTF8.GetBytes(ReadText(name));
		}

		/// <summary>
		/// The first bundle wins. Later calls only log an error until ReleaseBundle clears the
		/// field.
		/// </summary>
		public void SetBundle(AssetBundle bundle)
		{
			if (_assetBundle == null)
			{
				_assetBundle = bundle;
			}
			else
			{
				Logger.LogError("Trying to set AssetBundle after it was already set.", LoggerCategory.OM);
			}
		}

		private void UnloadAssetBundle()
		{
			if (_assetBundle != null)
			{
				// Unload(true) also destroys objects already loaded from the bundle, but strings
				// already taken from their text remain valid.
				_assetBundle.Unload(true);
				// Clearing the field lets SetBundle accept a new bundle, and reads throw until one
				// is set.
				_assetBundle = null;
			}
		}

		public void ReleaseBundle()
		{
			UnloadAssetBundle();
		}
	}
}
