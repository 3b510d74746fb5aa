/*
 * Holds one named condition with an invert flag and a table of task parameter definitions keyed by
 * name; the dictionary is stored as the same object passed in.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Tasks.Definitions;

namespace Calnorex.Game.Models.Condition
{

    public class ConditionDefinition
    {

        public ConditionDefinition(String name, Boolean invert, Dictionary<string, TaskParameterDefinition> properties)
        {
            this.Name = name;
            this.Invert = invert;
            this.Properties = properties;
        }

        public String Name { get; private set; }
        public Boolean Invert { get; private set; }
        public Dictionary<String, TaskParameterDefinition> Properties { get; private set; }

    }

}
