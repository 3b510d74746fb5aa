#region

using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.States;
using Calnorex.Commons.Models.States.Definitions;
using Calnorex.Commons.Utils;

#endregion

namespace Calnorex.Commons.Models.Capabilities.States
{
    /// <summary>
    /// The state of one stateful item: which state it is in, since when, and its counters. It
    /// starts from the item's info ("state": the state's id, "since": milliseconds since 1970,
    /// "counters": the counters by name), or in the definition's first state from now.
    /// </summary>
    public class Stateful : IStateful
    {
        public const string StateKey = "state";
        public const string SinceKey = "since";
        public const string CountersKey = "counters";

        public Stateful(IStatefulDefinition definition, Dictionary<string, object> info)
        {
            Definition = definition;
            Counters = new StateCounters();
            object value;
            if (info != null && info.TryGetValue(StateKey, out value) && value != null)
            {
                LastKnownState = definition.GetState(Convert.ToInt32(value));
            }
            if (LastKnownState == null)
            {
                LastKnownState = definition.InitialState;
            }
            Since = info != null && info.TryGetValue(SinceKey, out value) && value != null
                ? DateTimeHelper.GetDateTime(Convert.ToInt64(value))
                : DateTimeHelper.Current();
            if (info != null && info.TryGetValue(CountersKey, out value))
            {
                IDictionary<string, object> counters = value as IDictionary<string, object>;
                if (counters != null)
                {
                    foreach (KeyValuePair<string, object> counter in counters)
                    {
                        Counters.SetValue(counter.Key, Convert.ToInt32(counter.Value));
                    }
                }
            }
        }

        public string Name
        {
            get { return "stateful"; }
        }

        public IStatefulDefinition Definition { get; private set; }

        public IStatefulStateDefinition LastKnownState { get; private set; }

        public DateTime Since { get; private set; }

        public StateCounters Counters { get; private set; }

        public int? TransformTo
        {
            get { return LastKnownState.TransformTo; }
        }

        /// <summary>
        /// Whether the item must become another item (its state names a code to transform to).
        /// </summary>
        public bool HasToTransformItem()
        {
            return TransformTo.HasValue && TransformTo.Value > 0;
        }

        /// <summary>
        /// Whether the item must leave the world (its state transforms it into nothing, 0).
        /// </summary>
        public bool HasToRemoveItem()
        {
            return TransformTo.HasValue && TransformTo.Value == 0;
        }

        public void PerformAction(IStateActionDefinition action)
        {
            Counters.Add(action.Counters);
        }

        /// <summary>
        /// Fails when the transition does not leave the current state. The new state starts now,
        /// or, for a retroactive transition, when its condition was met.
        /// </summary>
        public bool ApplyTransition(ITransitionDefinition transition)
        {
            if (transition.FromState.Id != LastKnownState.Id)
            {
                return false;
            }
            TransitionDefinition definition = transition as TransitionDefinition;
            DateTime now = DateTimeHelper.Current();
            Since = definition != null && definition.Retroactive && !definition.Condition.IsEmpty
                ? definition.Condition.Apply(Since)
                : now;
            if (Since > now)
            {
                Since = now;
            }
            LastKnownState = transition.ToState;
            if (definition != null)
            {
                Counters.Add(definition.Counters);
            }
            return true;
        }

        /// <summary>
        /// The item that this one becomes takes the counters that the current state keeps.
        /// </summary>
        public void TransferTo(ICapable capable)
        {
            IStateful other = capable.GetCapability<IStateful>();
            if (other == null)
            {
                return;
            }
            foreach (string keep in LastKnownState.Keeps)
            {
                if (Counters.Contains(keep))
                {
                    other.Counters.SetValue(keep, Counters.GetValue(keep));
                }
            }
        }
    }
}
