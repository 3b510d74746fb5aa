/*
 * Base for conditions that give a boolean through Accomplished and send change notifications to
 * one listener. Subclasses work out a raw result and pass it through DoInvert. They call Change
 * when their inputs move, so that the listener set by ListenChange can ask again. Finalise removes
 * that listener.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Tasks.Definitions;

namespace Calnorex.Game.Condition
{
	public abstract class AbstractCondition
	{
		public abstract bool Accomplished();
		public abstract void Pause();
		public abstract void Resume();
		/// <summary>
		/// Holds at most one listener, so a second ListenChange call replaces the first.
		/// </summary>
		protected ChangingDelegate changingDelegate;

		private Dictionary<string, TaskParameterDefinition> properties;

		public Dictionary<string,TaskParameterDefinition> Properties
		{
			get { return properties; }
			set{properties=value;}
		}

		public bool Invert { private get; set; }

		public int ID { get; set; }
		
		public virtual void ListenChange(ChangingDelegate listener)
		{
			changingDelegate=listener;
		}
		
		public virtual void UnlistenChange()
		{
			changingDelegate = null;
		}
		
		public virtual void Initiate(){}
		
		public virtual void Finalise()
		{
			UnlistenChange();
		}

		/// <summary>
		/// Flips the raw result only when Invert is set: a raw true then becomes false.
		/// </summary>
		protected  bool DoInvert(bool value)
		{
			return Invert ? !value : value;
		}

		protected virtual	void Change()
		{
			if(changingDelegate!=null)
				changingDelegate(this);
		}

		protected virtual  void Change(Calnorex.Game.Messenger.Message message)
		{
			if(changingDelegate!=null)
				changingDelegate(this);
		}
		
	}
}
