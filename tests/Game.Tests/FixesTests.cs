/*
 * Checks three behaviours against a freshly created hub: damage scaling by a hero whose bonuses
 * were never set, the starting keep and village level read from the building table, and level gain
 * from XP currency with its level-up events.
 */
using Common.EventManagement;
using Common.Item;
using Common.ObjectManager;
using Game.Core;
using UnityEngine;
using Village.Buildings;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Mends of the first round: unset obscured bonuses, the restored building and level tables
	/// (a currency message paying once: the mailbox test; a revived hero protected: the floor's
	/// revive test).
	/// </summary>
	public class FixesTests
	{
		/// <summary>
		/// Clears Engine state and saved prefs before building the hub, so each test starts from
		/// the tables' defaults and not from progress saved by an earlier test.
		/// </summary>
		static ObjectManagerHub StartHub()
		{
			Engine.Reset();
			PlayerPrefs.DeleteAll();
			return new GameObject("Hub").AddComponent<ObjectManagerHub>();
		}

		[Fact]
		public void AHitByAHeroWhoseBonusesWereNeverSetIsScaledByTheirPlainDefault()
		{
			StartHub();
			PlayerCombatController hero = new GameObject("Hero").AddComponent<PlayerCombatController>();
			Damage hit = new Damage(50f, 0.5f);

			hero.ModifyDamage(hit);

			// The 50-point hit comes out at 0, so the bonus scale a hero has by default is zero.
			Assert.Equal(0f, hit.value);
		}

		[Fact]
		public void TheVillageBuildingsComeFromTheirTable()
		{
			ObjectManagerHub hub = StartHub();
			Building keep = hub.BuildingManager.GetBuilding(BUILDING_IDs.KEEP);

			Assert.Equal(1, hub.BuildingManager.VillageLevel());
			Assert.Equal(4, (int)keep.GetCurrentLevel().value);
		}

		[Fact]
		public void ThePlayerGainsTheLevelsOfTheLevelTableFromXp()
		{
			ObjectManagerHub hub = StartHub();
			PlayerProgression progression = hub.PlayerProgression;
			int levelUps = 0;
			progression.Dispatcher.AddListener<PlayerProgressionEvent>(e => levelUps++);
			Currencies wallet = hub.InventoryManager.GetCurrencies();

			// 99 XP stays under the first cap of 100, so the player remains at level 1.
			wallet.ModifyCurrency((int)CURRENCY_IDs.XP, 99);
			Assert.Equal(1, progression.GetPlayerLvl());
			Assert.Equal(100, progression.GetMaxXp());

			// Another 250 brings the total to 349, which passes two caps. The player reaches level
			// 3 after two level-up events, and the cap then reads int.MaxValue.
			wallet.ModifyCurrency((int)CURRENCY_IDs.XP, 250);
			Assert.Equal(3, progression.GetPlayerLvl());
			Assert.Equal(2, levelUps);
			Assert.Equal(int.MaxValue, progression.GetMaxXp());
		}
	}
}
