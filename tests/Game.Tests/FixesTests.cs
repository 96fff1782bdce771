using Common.ObjectManager;
using Game.Core;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Mends of the first round: unset obscured values.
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
	}
}
