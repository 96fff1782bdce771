/*
 * Runs a state machine for one owner object, with states stored by their StateId. AddState
 * registers each state and passes it the machine and the owner. SetInitialState only records the
 * ids, so ChangeState or TransitionToDefault must be called before Update, which throws if there
 * is no current state. ChangeState runs OnExit on the old state before OnEnter on the new one and
 * remembers the old id for RevertToPrevious.
 */
using System;
using System.Collections.Generic;

namespace Common.FiniteStateMachine
{
	public class FiniteStateMachine<T, U>
	{
		protected T owner;

		private U defaultStateId;

		private U previousStateId;

		private Dictionary<U, FSMState<T, U>> states = new Dictionary<U, FSMState<T, U>>();

		private FSMState<T, U> currentState;

		public FiniteStateMachine(T owner)
		{
			this.owner = owner;
		}

		public void Update()
		{
			if (this.currentState != null)
			{
				this.currentState.OnUpdate();
			}
			else
			{
				throw new InvalidOperationException("There is no current state");
			}
		}

		public U GetCurrentState()
		{
			U result;
			if (this.currentState != null)
			{
				// Before any state has been entered, this returns the initial id rather than
				// failing.
				result = this.currentState.StateId;
			}
			else
			{
				result = this.defaultStateId;
			}
			return result;
		}

		public FSMState<T, U> GetState(U stateId)
		{
			return this.states[stateId];
		}

		public void SetInitialState(U stateId)
		{
			U u;
			this.defaultStateId = (u = stateId);
			this.previousStateId = u;
		}

		public void TransitionToDefault()
		{
			this.ChangeState(this.defaultStateId);
		}

		public void RevertToPrevious()
		{
			this.ChangeState(this.previousStateId);
		}

		public U ChangeState(U stateId)
		{
			// Asking for the state that is already active returns at once, so its OnExit and
			// OnEnter are not run again.
			if (this.currentState != null && Comparer<U>.Default.Compare(this.currentState.StateId, stateId) == 0)
			{
				return stateId;
			}
			if (!this.states.ContainsKey(stateId))
			{
				throw new Exception(stateId.ToString() + " has not been registered in the state machine");
			}
			if (this.currentState != null)
			{
				// The previous id changes only on a real switch; before the first switch it still
				// holds the initial id, so RevertToPrevious then enters the initial state.
				this.previousStateId = this.currentState.StateId;
				this.currentState.OnExit();
			}
			this.currentState = this.states[stateId];
			this.currentState.OnEnter();
			return stateId;
		}

		public FSMState<T, U> AddState(FSMState<T, U> state)
		{
			state.Initialize(this, this.owner);
			// Dictionary.Add throws if a state with the same StateId has already been added.
			this.states.Add(state.StateId, state);
			return state;
		}
	}
}
