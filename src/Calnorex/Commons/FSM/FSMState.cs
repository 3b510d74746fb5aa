namespace Calnorex.Commons.FSM
{
	/// <summary>
	/// Represents a state inside a finite state machine.
	/// </summary>
	public class FSMState
	{
		/// <summary>
		/// Method that will be called while the FSM is inside the state.
		/// </summary>
		protected StateMethod inStateMethod;

		/// <summary>
		/// Create a new FSMState instance.
		/// </summary>
		/// <param name="stateId">Integer number that identifies this state.</param>
		/// <param name="stateName">Human readable name for the state.</param>
		public FSMState(int stateId, string stateName)
		{
			Id = stateId;
			Name = stateName;
			// A state with no method is allowed; Execute then does nothing.
			inStateMethod = null;
		}

		/// <summary>
		/// Gets the state Id.
		/// </summary>
		/// <value>The id.</value>
		public int Id { get; protected set; }

		/// <summary>
		/// Gets the name of the state.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; protected set; }

		/// <summary>
		/// Defines the method that will be called while the FSM is inside the state.
		/// </summary>
		/// <param name="newMethod">New method.</param>
		public void SetInStateMethod(StateMethod newMethod)
		{
			inStateMethod = newMethod;
		}
		#region internal interface

		/// <summary>
		/// Run the state-related actions
		/// </summary>
		public void Execute()
		{
			// States made by AddState start with no method, so this check is what lets them run
			// without one.
			if (inStateMethod != null)
			{
				inStateMethod();
			}
		} 
		#endregion
	}
}
