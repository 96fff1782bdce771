/*
 * Tests the buff controller on a character that only tracks its speed. Buffs are added by name,
 * and Engine.RunFor moves time forward. The tests then check the speed, the buff events sent
 * through the controller's Dispatcher, and the damage that HandleDamage lets through.
 * CreateCharacter calls Engine.Reset, so every test starts from a fresh engine.
 */
using System.Collections.Generic;
using Common.EventManagement;
using Game.Buff;
using Game.Core;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SkillTests
	{
		/// <summary>A character that only records its movement speed.</summary>
		class TestCharacter : CharController
		{
			public float speed = 1f;

			/// <summary>
			/// Speed factors multiply together, so a buff that ends can bring speed back to 1 only
			/// by applying the inverse of its factor. The asserts compare at three decimals to
			/// absorb float error.
			/// </summary>
			public override void ModifyMovementSpeed(float movementSpeedFactor)
			{
				speed *= movementSpeedFactor;
			}

			public override bool HasAnimation(CharacterAnimations charAnim)
			{
				return false;
			}

			public override void PlayAnimation(CharacterAnimations charAnim, float attackSpeed = 1.0f, bool mainHand = true)
			{
			}
		}

		static TestCharacter CreateCharacter()
		{
			Engine.Reset();
			return new GameObject("hero").AddComponent<TestCharacter>();
		}

		[Fact]
		public void BuffByNameActsUntilItsTimeRunsOutThenUndoesItself()
		{
			TestCharacter hero = CreateCharacter();
			BuffController buffs = hero.GetBuffController();
			List<BUFF_EVENT_TYPE> events = new List<BUFF_EVENT_TYPE>();
			// The listener records event types in the order they are dispatched, so the final
			// assert checks both the count and the sequence.
			buffs.Dispatcher.AddListener<BuffEvent>(e => events.Add(e.type));

			buffs.AddBuff("Slow", 1f);
			// Half of the one-second duration has passed, so the slow is still active: the
			// starting speed of 1 times its factor leaves 0.8.
			Engine.RunFor(0.5f);
			Assert.Equal(0.8f, hero.speed, 3);

			// 1.5 s in total is past the duration, so the buff has been removed and its factor
			// undone.
			Engine.RunFor(1f);
			Assert.Equal(1f, hero.speed, 3);
			Assert.Equal(new[] { BUFF_EVENT_TYPE.ADD, BUFF_EVENT_TYPE.REMOVE }, events);
		}

		[Fact]
		public void UnknownBuffOrWrongValuesAddNothing()
		{
			TestCharacter hero = CreateCharacter();
			BuffController buffs = hero.GetBuffController();

			Assert.Null(buffs.AddBuff("NoSuchBuff", 1f));
			// Discharge is built from a skill level, not from values.
			Assert.Null(buffs.AddBuff("Discharge", 1f));
			Assert.NotNull(buffs.AddBuff("Toughness", 5f, 0.5f, 1f));
		}

		[Fact]
		public void StackedBuffsEachChangeTheDamageAndRemovingByNameTakesThemAll()
		{
			TestCharacter hero = CreateCharacter();
			BuffController buffs = hero.GetBuffController();
			buffs.AddBuff("Toughness", 5f, 0.5f, 1f);
			buffs.AddBuff("Toughness", 5f, 0.5f, 1f);

			// Both stacks act on the same hit, turning 100 into 25. After RemoveBuff by name no
			// stack is left, so the next 100 passes through unchanged.
			Assert.Equal(25f, buffs.HandleDamage(null, new Damage(100f, 0f)).value, 3);

			buffs.RemoveBuff("Toughness");
			Assert.Equal(100f, buffs.HandleDamage(null, new Damage(100f, 0f)).value, 3);
		}
	}
}
