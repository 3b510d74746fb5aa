/*
 * Combines child conditions with a logical AND. Accomplished returns false at the first child that
 * is not met and true otherwise, so an empty group is met. Initiate, Finalise, Pause and Resume
 * are passed on to every child. Child change notifications are relayed to the group's own listener
 * with the child, not the group, as the argument.
 */
using System.Collections.Generic;
using Calnorex.Commons.Tasks;

namespace Calnorex.Game.Condition
{
	/// <summary>
	/// Group condition.
	/// </summary>
	public class GroupCondition : AbstractCondition
	{
		public List<AbstractCondition> Conditions{
			get{
				if(conditions==null)
				{
					conditions = new List<AbstractCondition>();
				}
				return conditions;
			}
			// Assigning the list wires every child to the relay at once. Children added through
			// Add are wired only when ListenChange runs.
			set{
				conditions = value;
				Setup();
			}
		}
		
		private List<AbstractCondition> conditions;
		
		public void Add(AbstractCondition condition)
		{
			Conditions.Add(condition);
		}
		
		public override void Initiate()
		{
			foreach(AbstractCondition ac in Conditions)
			{
				ac.Initiate();
			}
		}
		
		public override void Finalise()
		{
			base.Finalise();
			foreach(AbstractCondition ac in Conditions)
			{
				ac.Finalise();
			}
		}
						
		public override bool Accomplished()
		{
			foreach(AbstractCondition ac in Conditions)
			{
					if(ac.Accomplished()==false)
					{
						return false;
					}
			}
			
			return true;
		}		
		
		public override void ListenChange(ChangingDelegate listener)
		{
			base.ListenChange(listener);	
			foreach(AbstractCondition ac in Conditions)
			{
					ac.ListenChange(Change);
			}
		}
		
		public override void UnlistenChange()
		{
			base.UnlistenChange();			
			foreach(AbstractCondition ac in Conditions)
			{
					ac.UnlistenChange();
			}
		}
		
		/// <summary>
		/// Pause this Condition.
		/// </summary>
		public override void Pause()
		{
			foreach(AbstractCondition ac in Conditions)
			{
				ac.Pause();
			}
		}
		
		/// <summary>
		/// Resume this Condition.
		/// </summary>
		public override void Resume()
		{
			foreach(AbstractCondition ac in Conditions)
			{
				ac.Resume();
			}
		}
		
		/// <summary>
		/// Passes the child that changed, so the outer listener can see which condition moved.
		/// </summary>
		protected void Change(AbstractCondition condition)
		{
			if(changingDelegate!=null)
				changingDelegate(condition);
		}
		
		private void Setup()
		{
			foreach(AbstractCondition ac in conditions)
			{
				ac.ListenChange(Change);
			}
		}
	}
}
