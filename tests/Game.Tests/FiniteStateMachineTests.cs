/*
 * Checks the generic state machine using a door whose states write "enter", "exit" and "update"
 * lines to the list the machine was built with. The asserted log therefore records the exact order
 * of callbacks through start, change, update and revert.
 */
using System;
using System.Collections.Generic;
using Common.FiniteStateMachine;
using Xunit;

namespace Game.Tests
{
	public class FiniteStateMachineTests
	{
		enum Door
		{
			Closed,
			Open,
			Locked
		}

		/// <summary>
		/// Every callback adds to key, which the final log assertion shows is the list passed to
		/// the machine's constructor.
		/// </summary>
		class DoorState : FSMState<List<string>, Door>
		{
			readonly Door id;

			public DoorState(Door id)
			{
				this.id = id;
			}

			public override Door StateId
			{
				get { return id; }
			}

			public override void OnEnter()
			{
				key.Add("enter " + id);
			}

			public override void OnExit()
			{
				key.Add("exit " + id);
			}

			public override void OnUpdate()
			{
				key.Add("update " + id);
			}
		}

		[Fact]
		public void TransitionsEnterAndExitStatesAndRevertToThePreviousOne()
		{
			List<string> log = new List<string>();
			FiniteStateMachine<List<string>, Door> machine = new FiniteStateMachine<List<string>, Door>(log);
			machine.AddState(new DoorState(Door.Closed));
			machine.AddState(new DoorState(Door.Open));
			machine.SetInitialState(Door.Closed);

			// No state has been entered yet, so Update throws and writes nothing to the log.
			Assert.Throws<InvalidOperationException>(() => machine.Update());
			machine.TransitionToDefault();
			// Changing to the state that is already current leaves no entry: the expected log goes
			// straight from "enter Closed" to the exit made by the change to Open.
			machine.ChangeState(Door.Closed);
			machine.ChangeState(Door.Open);
			machine.Update();
			machine.RevertToPrevious();

			Assert.Equal(new[] { "enter Closed", "exit Closed", "enter Open", "update Open", "exit Open", "enter Closed" }, log);
			Assert.Equal(Door.Closed, machine.GetCurrentState());
			// Assert.Throws demands the exact type, so an unregistered id must raise a plain
			// Exception and not a subclass. Registering an id twice raises ArgumentException.
			Assert.Throws<Exception>(() => machine.ChangeState(Door.Locked));
			Assert.Throws<ArgumentException>(() => machine.AddState(new DoorState(Door.Open)));
		}
	}
}
