/*
 * Base class for the states of FiniteStateMachine. The machine calls Initialize when the state is
 * added, then OnEnter, OnUpdate and OnExit as it switches states and updates; by default these
 * hooks do nothing.
 */
using System;

namespace Common.FiniteStateMachine
{
	public class FSMState<T, U>
	{
		protected FiniteStateMachine<T, U> stateMachine;

		/// <summary>
		/// AddState passes the machine's owner in here, so key holds the owner object.
		/// </summary>
		protected T key;

		/// <summary>
		/// Every subclass must override this, because AddState reads StateId to register the state
		/// and the base getter throws.
		/// </summary>
		public virtual U StateId
		{
			get
			{
				throw new ArgumentException("Set the state id for this state");
			}
		}

		public void Initialize(FiniteStateMachine<T, U> stateMachine, T key)
		{
			this.stateMachine = stateMachine;
			this.key = key;
		}

		public virtual void OnEnter()
		{
		}

		public virtual void OnUpdate()
		{
		}

		public virtual void OnExit()
		{
		}
	}
}
