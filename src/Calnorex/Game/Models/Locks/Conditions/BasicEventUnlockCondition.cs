/*
 * Unlock condition named "basicEvent" that holds an event Type, a target id of any type and a
 * TargetIdSubstring flag; it only stores these values.
 */
using System;
using Calnorex.Commons.Models.Locks.Conditions;

namespace Calnorex.Game.Models.Locks.Conditions {
	
	public class BasicEventUnlockCondition : IUnlockCondition {
		
		public BasicEventUnlockCondition(Type eventType, object targetId, bool targetIdSubstring) {
			this.EventType = eventType;
			this.TargetId = targetId;
			this.TargetIdSubstring = targetIdSubstring; 
		}

		public string Name { get { return "basicEvent"; } }
		public Type EventType { get; private set; }
		public object TargetId { get; private set; }
		public bool TargetIdSubstring { get; private set; }
	}
}
