/*
 * Each test builds its table object itself and fills it, either through LoadBlueprint or from raw
 * JSON bytes through ParseBlueprints. It then checks lookups by id and by idString, null for
 * unknown keys, the handling of a repeated id, the exact trait type made by the factory, tier
 * indexing, local client settings and localized text. ClientConfig is the only static state
 * touched, and that test clears it first.
 */
using Blueprint.Factory;
using Common.Hero;
using Common.ObjectManager;
using Common.Util;
using Game.Skill;
using Village.Crafting;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The static data: blueprint tables read from Resources/ and the localization lookup.
	/// </summary>
	public class DataTests
	{
		[Fact]
		public void SkillTableLoadsFromResourcesAndIsLookedUpByIdAndIdString()
		{
			SkillInfo skills = new SkillInfo();
			skills.LoadBlueprint();

			SkillDescription frostNova = (SkillDescription)skills.GetBlueprint(2);
			Assert.Equal("frost_nova", frostNova.idString);
			Assert.Equal(SkillType.ACTIVE, frostNova.type);
			Assert.Equal(6f, frostNova.levels[0].impactRange);
			// Assert.Same needs the id lookup and the idString lookup to return one and the same
			// object, not two equal copies.
			Assert.Same(skills.GetBlueprint(1), skills.GetBlueprint("power_strike"));
			// Convert.ToSingle turns whatever numeric value is stored under "armor" into a float
			// for the comparison.
			Assert.Equal(10f, System.Convert.ToSingle(((SkillDescription)skills.GetBlueprint("toughness")).levels[0].additionalParams["armor"]));
			Assert.True(skills.IsUnlocked(1));
			// An unknown id or idString gives null.
			Assert.Null(skills.GetBlueprint(999));
			Assert.Null(skills.GetBlueprint("no_such_skill"));
			Assert.False(skills.IsUnlocked(999));
		}

		[Fact]
		public void RepeatedIdIsReportedAndTheLaterRowWins()
		{
			HeroClassProperties classes = new HeroClassProperties();
			// Both rows use id 1; the second row has no damage_in_multiplier.
			classes.ParseBlueprints(System.Text.Encoding.UTF8.GetBytes(
				"[{\"id\": 1, \"idString\": \"a\", \"damage_in_multiplier\": 2}, {\"id\": 1, \"idString\": \"b\"}]"));

			// A lookup by id gives the later row, and its missing damage_in_multiplier reads as 1
			// rather than the first row's 2, while GetBlueprints still returns both rows.
			Assert.Equal("b", classes.GetBlueprint(1).idString);
			Assert.Equal(1f, ((HeroClassBlueprint)classes.GetBlueprint(1)).damage_in_multiplier);
			Assert.Equal(2, classes.GetBlueprints().Length);
		}

		[Fact]
		public void HeroTraitFactoryMakesTheTraitKindOfItsCategory()
		{
			HeroTraitFactory traits = new HeroTraitFactory();
			traits.LoadBlueprint();

			// Assert.IsType needs exactly WeaponTrait, not a subclass, and returns the cast trait
			// for the checks that follow.
			WeaponTrait swordsman = Assert.IsType<WeaponTrait>(traits.GetInstance(3));
			Assert.Equal(Common.Item.WEAPON_TYPE.SWORD, swordsman.GetWeaponType());
			Assert.False(swordsman.IsUnlocked());
			// The trait counts as locked until Init is given data with unlocked set to true.
			swordsman.Init(new HeroTraitData { id = 3, unlocked = true }, 1);
			Assert.True(swordsman.IsUnlocked());
			Assert.IsType<ArmorTrait>(traits.GetInstance("trait_tough_skin"));
			Assert.Null(traits.GetInstance(999));
		}

		[Fact]
		public void RecipeCostPicksTheHighestLevelNotAboveTheTier()
		{
			RecipeCosts costs = new RecipeCosts();
			costs.LoadBlueprint();
			RecipeCost sword = (RecipeCost)costs.GetBlueprint(1);

			// Tiers 0.5 and 1.9 both give index 0, tier 2 gives 1 because the boundary counts as
			// reached, and 7 also stays at 1.
			Assert.Equal(0, sword.indexByTier(0.5f));
			Assert.Equal(0, sword.indexByTier(1.9f));
			Assert.Equal(1, sword.indexByTier(2f));
			Assert.Equal(1, sword.indexByTier(7f));
		}

		[Fact]
		public void DummyServerPathFillsTheClientConfigFromItsLocalFile()
		{
			// Settings are cleared first, so only what SetLocal loads can satisfy the checks.
			ClientConfig.ClearSettings();
			ClientConfig.SetLocal();

			Assert.Equal("30", ClientConfig.GetValue("server_timeout_time"));
			Assert.Equal("false", ClientConfig.GetValue("CHAT_ENABLED"));
		}

		[Fact]
		public void LocaUtilReplacesNamedValuesAndGivesAMissingKeyBack()
		{
			Assert.Equal("OK", LocaUtil.GetText(LocaKeys.ButtonOk));
			// Replacements come as flat pairs, placeholder then value, so "%NUMBER%" becomes "2".
			Assert.Equal("Wing 2", LocaUtil.GetText(LocaKeys.ui.START_ROOM_WING_NAME, new string[] { "%NUMBER%", "2" }));
			// A key with no text comes back unchanged.
			Assert.Equal("no_such_key", LocaUtil.Get("no_such_key"));
			// A skill's description key is its idString with DescSuffix appended, tying this text
			// to the skill table's "frost_nova".
			Assert.Equal("Freezes the enemies around you.", LocaUtil.GetText("frost_nova" + LocaUtil.DescSuffix));
		}
	}
}
