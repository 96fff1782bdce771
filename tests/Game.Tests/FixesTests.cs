using Common.EventManagement;
using Common.Item;
using Common.Messaging;
using Common.ObjectManager;
using Game.Core;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Village.Buildings;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Mends of the first round: unset obscured values, the restored data tables.
	/// </summary>
	public class FixesTests
	{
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

			Assert.Equal(0f, hit.value);
		}

		[Fact]
		public void TheVillageBuildingsComeFromTheirTableAndTheKeepGatesTheirUpgrades()
		{
			ObjectManagerHub hub = StartHub();
			Building keep = hub.BuildingManager.GetBuilding(BUILDING_IDs.KEEP);
			Building weapon = hub.BuildingManager.GetBuilding(BUILDING_IDs.WEAPON);

			Assert.Equal(1, hub.BuildingManager.VillageLevel());
			Assert.Equal(4, (int)keep.GetCurrentLevel().value);
			Assert.True(keep.CanUpgrade());
			Assert.False(weapon.CanUpgrade());

			keep.UpgradeToLevel(2);

			Assert.Equal(2, hub.BuildingManager.VillageLevel());
			Assert.True(weapon.CanUpgrade());
		}

		[Fact]
		public void ThePlayerGainsTheLevelsOfTheLevelTableFromXp()
		{
			ObjectManagerHub hub = StartHub();
			PlayerProgression progression = hub.PlayerProgression;
			int levelUps = 0;
			progression.Dispatcher.AddListener<PlayerProgressionEvent>(e => levelUps++);
			Currencies wallet = hub.InventoryManager.GetCurrencies();

			wallet.ModifyCurrency((int)CURRENCY_IDs.XP, 99);
			Assert.Equal(1, progression.GetPlayerLvl());
			Assert.Equal(100, progression.GetMaxXp());

			wallet.ModifyCurrency((int)CURRENCY_IDs.XP, 250);
			Assert.Equal(3, progression.GetPlayerLvl());
			Assert.Equal(2, levelUps);
			Assert.Equal(int.MaxValue, progression.GetMaxXp());
		}

		[Fact]
		public void ACurrencyMessagePaysOnce()
		{
			ObjectManagerHub hub = StartHub();
			MessageData data = new MessageData
			{
				id = 7,
				type = (int)Common.Util.MessageUtil.MessageType.StoryQuestReward,
				attachments = new[] { JObject.Parse("{\"messageType\": 1, \"id\": 0, \"amount\": 100}") }
			};
			Message message = new Message(data, hub.MessageManager);

			// What the pickup's answer does (OnSuccessPickup): the loot, then the attachments.
			message.GrantLoot();
			message.ProcessResponse(new JObject());

			Assert.Equal(100, hub.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.GOLD));
		}

		[Fact]
		public void ARevivedHeroIsProtectedForItsGraceTime()
		{
			ObjectManagerHub hub = StartHub();
			GameObject hero = new GameObject("Hero");
			PlayerController player = hero.AddComponent<PlayerController>();
			PlayerCombatController combat = hero.AddComponent<PlayerCombatController>();
			hub.CombatStatus.Add(0, hero);

			// What the revive does before the hero spawns again (HeroManager).
			player.GetBuffController().AddBuffInvincibleTime("HeroRevove", new float[] { 4.0f });
			combat.TakeDamage(new Damage(50f, 0.5f));
			Assert.Equal(200f, (float)combat.Hitpoints);

			Engine.Run(150);
			combat.TakeDamage(new Damage(50f, 0.5f));
			Assert.True(combat.Hitpoints < 200f);
		}
	}
}
