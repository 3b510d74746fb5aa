using System;
using System.Collections.Generic;

namespace Calnorex.Commons.FSM
{
	/// <summary>
	/// Implements a plain finite state machine which allows:
	/// Creation of discrete states and associate an update method to it.
	/// Set transitions between the states.
	/// Set methods to run during the transitions.
	/// Use triggers, which allows a variable to be true only for one execution cycle.
	/// </summary>
	public class FiniteStateMachine
	{
		/// <summary>
		/// Special state trigger that becomes true during the first execution cycle of every state.
		/// </summary>
		/// <remarks>It shouldn't be cleared manually.</remarks>
		private const string FirstTime = "__firstTime__";

		#region data

		/// <summary>
		/// Special index that can be used to indicate the transition from any state.
		/// </summary>
		/// <remarks>Ex: If a transition method must be run whenever a state changes to any other one, 
		/// create many transitions with value =-1 as the state from origin.</remarks>
		public static int ANY_STATE = -1;

		/// <summary>
		/// The registered states.
		/// </summary>
		protected Dictionary<int, FSMState> states;

		/// <summary>
		/// The transitions between the states.
		/// </summary>
		protected Dictionary<int, FSMTransition> transitions;

		/// <summary>
		/// The list of triggers.
		/// </summary>
		protected HashSet<string> triggers;

		/// <summary>
		/// Current state.
		/// </summary>
		private FSMState currentState;

		/// <summary>
		/// Next state.
		/// </summary>
		private FSMState nextState;

		/// <summary>
		/// Previous state.
		/// </summary>
		private FSMState prevState;

		/// <summary>
		/// If true, the state will change in the same update cycle.
		/// </summary>
		private bool atOnce;

		/// <summary>
		/// Keys handed out for each pair of states.
		/// </summary>
		private readonly Dictionary<long, int> transitionKeys = new Dictionary<long, int>();
		#endregion

		#region properties
		/// <summary>
		/// Gets the current state.
		/// </summary>
		/// <value>The current state.</value>
		public FSMState CurrentState
		{
			get { return currentState; }
		}
		#endregion    

		#region constructor
		/// <summary>
		/// Initializes a new instance of the FiniteStateMachine class.
		/// </summary>
		public FiniteStateMachine()
		{
			states = new Dictionary<int, FSMState>();
			transitions = new Dictionary<int, FSMTransition>();
			triggers = new HashSet<string>();
		} 
		#endregion

		#region public interface
		/// <summary>
		/// Add a new state.
		/// </summary>
		/// <param name="stateId">ID used to identify the state.</param>
		/// <param name="stateName">Name of the state.</param>
		/// <returns></returns>
		/// <remarks>Can't add two states with the same id.</remarks>
		public FSMState AddState(int stateId, string stateName)
		{
			if (states.ContainsKey(stateId))
			{
				throw new ArgumentException(string.Format("stateId: {0} already exists.",stateId));
			}

			var newState = new FSMState(stateId, stateName);
			states[stateId] = newState;

			return newState;
		}

		/// <summary>
		/// Create a unique hashkey from the pair of states.
		/// </summary>
		/// <returns>The hash.</returns>
		/// <param name="stateFrom">State from.</param>
		/// <param name="stateTo">State to.</param>
		private int TransitionHash(int stateFrom,int stateTo)
		{
			// Each distinct pair of states gets its own key the first time it is seen.
			long pair = ((long)stateFrom << 32) | (uint)stateTo;
			int key;
			if (!transitionKeys.TryGetValue(pair, out key))
			{
				key = transitionKeys.Count;
				transitionKeys[pair] = key;
			}
			return key;
		}

		/// <summary>
		/// Add a new transition.
		/// </summary>
		/// <param name="stateFrom">Origin state.</param>
		/// <param name="stateTo">Destination state.</param>
		/// <returns></returns>
		public FSMTransition AddTransition(int stateFrom, int stateTo)
		{
			int hash = TransitionHash(stateFrom,stateTo);

			if (transitions.ContainsKey(hash))
			{
				throw new ArgumentException(String.Format("Already exists transition from {0} to {1}.",stateFrom,stateTo));
			}
			
			var newTransition = new FSMTransition(stateFrom,stateTo);
			transitions[hash] = newTransition;

			return newTransition;
		}

		/// <summary>
		/// Add a method to the transition between 2 states, creating the transition if necessary.
		/// </summary>
		/// <param name="stateFrom">Origin state.</param>
		/// <param name="stateTo">Destination state.</param>
		/// <param name="method">The method.</param>
		/// <remarks>Using this method is the simplest way to add transitions and methods, but 
		/// to achieve the best performance, the user of the API should create the transitions
		/// during the initialization phase and then just add the methods.
		/// You can create a transition between unregistered states, but you should ensure such
		/// states will be added before trying to change to them.
		///  </remarks>
		public void AddTransitionMethod(int stateFrom, int stateTo, StateMethod method)
		{
			// ANY_STATE expands to the states registered right now, so states added later get no
			// copy of this method.
			ICollection<int> beforeValues;
			ICollection<int> afterValues;

			if (stateFrom==ANY_STATE)
			{
				// With ANY_STATE on both sides each state is also paired with itself, but Update
				// never runs a self transition because it only changes to a different object.
				beforeValues = states.Keys;
			}
			else
			{
				beforeValues = new int[] {stateFrom};
			}
			if (stateTo==ANY_STATE)
			{
				afterValues = states.Keys;
			}
			else
			{
				afterValues = new int[] {stateTo};
			}

			foreach (var beforeValue in beforeValues)
			{
				foreach (var afterValue in afterValues)
				{
					FSMTransition transition;
					// The return value is ignored; a missing transition leaves the out value null,
					// which is what the next check relies on.
					TryGetTransition(beforeValue,afterValue,out transition);
					if (transition==null)
					{
						transition = AddTransition(beforeValue,afterValue);
					}
					transition.AddTransitionMethod(method);
				}
			}
		}

		/// <summary>
		/// Try to get a transition between two states.
		/// </summary>
		/// <param name="stateFrom">Origin state.</param>
		/// <param name="stateTo">Destination state.</param>
		/// <param name="transition">If there's no transition, the value will be <c>null</c>.</param>
		/// <returns><c>true</c>, if get transition was successful, <c>false</c> otherwise.</returns>
		protected bool TryGetTransition(int stateFrom, int stateTo,out FSMTransition transition)
		{
			int hash = TransitionHash(stateFrom,stateTo);
			return transitions.TryGetValue(hash,out transition);
		}

		/// <summary>
		/// Set the state that the FSM will assume in the next cycle.
		/// </summary>
		/// <param name="newState">The state to transit.</param>
		/// <remarks>Transitions from the current to the new state will be done in the next Update.</remarks>
		/// <returns>True if the state exists.</returns>
		public bool ChangeToState(int newState)
		{
			atOnce = false;
			// An unknown id sets nextState to null, which cancels any change requested earlier in
			// this cycle.
			return states.TryGetValue(newState,out nextState);
		}

		/// <summary>
		/// Change the FSM state.
		/// </summary>
		/// <param name="newState">The state to transit.</param>
		/// <param name="atOnce">If set to <c>true</c> the state will be changed to the new state
		/// in the same update cycle.</param>
		/// <remarks>If the new state id is invalid, no change is performed.</remarks>
		/// <returns>True if the state exists.</returns>
		public bool ChangeToState(int newState,bool atOnce)
		{
			this.atOnce = atOnce;
			// atOnce is stored even when the id is unknown; Update then loops once more with no
			// change and runs the current state a second time.
			return states.TryGetValue(newState,out nextState);
		}

		/// <summary>
		/// Reverses the state.
		/// </summary>
		/// <returns><c>true</c>, if state was reversed, <c>false</c> otherwise.</returns>
		public bool ReverseState()
		{
			// This throws if no change has happened yet, since prevState is only set by Update.
			return states.TryGetValue(prevState.Id,out nextState);
		}

		/// <summary>
		/// Define the FSM state outside the execution cycle.
		/// </summary>
		/// <param name="state">Target state.</param>
		/// <returns>True if the state exists.</returns>
		/// <remarks>This method should be used only during the initialization of the FSM. Calling it
		/// after the execution cycle has begun produces undefined results.</remarks>
		public bool SetInitialState(int state)
		{
			// The first-time trigger is set even when the id is unknown and currentState becomes
			// null.
			SetTrigger(FirstTime);
			return states.TryGetValue(state, out currentState);
		}
        #endregion
        #region triggers

		/// <summary>
		/// Sets a new trigger.
		/// </summary>
		/// <returns><c>true</c>, if the trigger was successfully added,
		/// <c>false</c> if the trigger already exists.</returns>
		/// <param name="triggerName">Trigger name.</param>
		/// <remarks>A trigger works as a conditional variable that will be true
		/// only during the cycle where it was set and then it will be
		/// cleared automatically.</remarks>
		public bool SetTrigger(string triggerName)
		{
			return triggers.Add(triggerName);
		}

		/// <summary>
		/// Test the existence of a trigger.
		/// </summary>
		/// <returns><c>true</c>, if the trigger exists, <c>false</c> otherwise.</returns>
		/// <param name="triggerName">Trigger name.</param>
		public bool TestTrigger(string triggerName)
		{
			return triggers.Contains(triggerName);
		}

		/// <summary>
		/// Remove the specified trigger.
		/// </summary>
		/// <param name="triggerName">Trigger name.</param>
		/// <remarks>Avoid using this method, unless the trigger must be removed
		/// before the next Update cycle.</remarks>
		public void ClearTrigger(string triggerName)
		{
			triggers.Remove(triggerName);
		}

		/// <summary>
		/// Test if the FSM has changed to the current state in this cycle.
		/// </summary>
		/// <returns><c>true</c>, if time in state, <c>false</c> otherwise.</returns>
		public bool FirstTimeInState()
		{
			return triggers.Contains(FirstTime);
		}

		/// <summary>
		/// If the trigger exists, it's cleared and the method returns true.
		/// </summary>
		/// <returns><c>true</c>, if trigger existed, <c>false</c> otherwise.</returns>
		/// <param name="triggerName">Trigger name.</param>
		public bool GetTrigger(string triggerName)
		{
			// Unlike TestTrigger, this consumes the trigger, so a second call in the same cycle
			// returns false.
			return triggers.Remove(triggerName);
		}

		/// <summary>
		/// Clears all triggers.
		/// </summary>
		public void ClearAllTriggers()
		{
			triggers.Clear();
		}

		/// <summary>
		/// Checks if a state change was requested with atOnce==true.
		/// </summary>
		/// <returns>If it's true, it also sets atOnce to false.</returns>
		private bool TriggerAtOnce()
		{
			// Reading clears the flag, so the loop in Update repeats at most once for each at-once
			// request.
			var result = atOnce;
			atOnce = false;
			return result;
		} 
		#endregion
		#region execution
		/// <summary>
		/// Execute the state machine.
		/// </summary>
		/// <remarks>If a state change is needed, the current state will be executed and
		/// then triggers will be cleared. Is a new state is set, the transition method 
		/// will be callled and the new state method will be executed.</remarks>
		public void Update()
		{
			// The loop runs at least once; it repeats only when a change was asked for with
			// atOnce, letting the new state run in this same cycle.
			do
			{
				// Changing to the state already current does nothing; the first-time trigger is
				// not set again.
				if (!ReferenceEquals(currentState, nextState) 
					&& currentState != null
					&& nextState != null)
				{
					// Triggers set in the old state are dropped before the transition, so neither
					// the transition methods nor the new state see them.
					ClearAllTriggers();

					FSMTransition transition;

					// A change with no registered transition still happens; it only skips the
					// transition methods.
					if (TryGetTransition(currentState.Id,nextState.Id,out transition))
					{ 
						transition.Execute(); 
					}
				
					prevState = currentState;
					currentState = nextState;
					// Set after the swap so only the new state sees it during its first Execute.
					SetTrigger(FirstTime);
				}
				if (currentState != null)
				{
					currentState.Execute();
					// Cleared straight after one Execute, so FirstTimeInState is true for exactly
					// one call of the state method.
					ClearTrigger(FirstTime);
				}
			}
			while (TriggerAtOnce()) ;
		}
		#endregion
	} 
}
