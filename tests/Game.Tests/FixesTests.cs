using Common.EventManagement;
using Common.Item;
using Common.ObjectManager;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The player's level, from the level table.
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
	}
}
