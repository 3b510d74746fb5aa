using System.Collections.Generic;

namespace Calnorex.Commons.FSM
{
	/// <summary>
	/// Defines an transition between two states.
	/// </summary>
	/// <remarks>All the methods added to a transition will be called (not at the same time)
	/// when the machine changes between two states, but only if no other method was called
	/// during the same game cycle.</remarks>
	public class FSMTransition
	{
		/// <summary>
		/// The methods to be called during the transition.
		/// </summary>
		protected HashSet<StateMethod> transitionMethods;

		/// <summary>
		/// Initializes a new instance of the FSMTransition class.
		/// </summary>
		/// <param name="stateFrom">State from value.</param>
		/// <param name="stateTo">State destinarion value.</param>
		public FSMTransition(int stateFrom, int stateTo)
		{
			IdFrom = stateFrom;
			IdTo = stateTo;
			transitionMethods = new HashSet<StateMethod>();
		}

		/// <summary>
		/// Gets the id of the originating state.
		/// </summary>
		/// <value>The 'from' state id.</value>
		public int IdFrom { get; protected set; }

		/// <summary>
		/// Gets the id of the destination state.
		/// </summary>
		/// <value>The id of the 'to' state.</value>
		public int IdTo { get; protected set; }

		/// <summary>
		/// Associates a method with this transition.
		/// </summary>
		/// <param name="newMethod">The method to be called during the transition.</param>
		public void AddTransitionMethod(StateMethod newMethod)
		{
			// The set already ignores duplicates, so adding the same method twice still runs it
			// once per transition.
			if (!transitionMethods.Contains(newMethod))
			{
				transitionMethods.Add(newMethod);
			}
		}
		#region internal interface

		/// <summary>
		/// Execute the transition methods.
		/// </summary>
		public void Execute()
		{
			// HashSet order is not guaranteed, so no transition method may depend on another one
			// running first.
			foreach (var method in transitionMethods)
			{
				// A null method can be stored, so it is skipped here instead of throwing.
				if (method!=null)
				{ 
					method(); 
				}
			}
		} 
		#endregion
	}
}
