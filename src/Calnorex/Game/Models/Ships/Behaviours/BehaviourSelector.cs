/*
 * Pairs a BehaviourAction with a desirability score. The base scores every environment 0, and
 * subclasses override GetDesirability.
 */
using System;
using Calnorex.Game.Models.Ships.Enviroments;

namespace Calnorex.Game.Models.Ships.Behaviours
{
	public class BehaviourSelector
	{
		public BehaviourAction Action {
			get;
			private set;
		}

		public string Name {
			get;
			protected set;
		}
		
		public BehaviourSelector (BehaviourAction action)
		{
			this.Action = action;
		}

		public virtual float GetDesirability(IShipEnviroment enviroment)
		{
			return 0f;
		}
	}
}
