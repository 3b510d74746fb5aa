#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Actions.Definitions
{
    /// <summary>
    /// What is done when an event of the event settings happens (event "action"): an action of
    /// a kind (Type, e.g. a tracking event), with its names, value and data, done for a Sample of
    /// the players (1 for all).
    /// </summary>
    public class ActionDefinition
    {
        public ActionDefinition(string id, string type, string name, string category, string action, string label, string value,
            float sample, Dictionary<string, string> data)
        {
            Id = id;
            Type = type;
            Name = name;
            Category = category;
            Action = action;
            Label = label;
            Value = value;
            Sample = sample;
            Data = data ?? new Dictionary<string, string>();
        }

        public string Id { get; private set; }

        public string Type { get; private set; }

        public string Name { get; private set; }

        public string Category { get; private set; }

        public string Action { get; private set; }

        public string Label { get; private set; }

        public string Value { get; private set; }

        public float Sample { get; private set; }

        public Dictionary<string, string> Data { get; private set; }
    }
}
