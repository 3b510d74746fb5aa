/*
 * Stores task definitions by name and lets several sources add to them through Merge.
 * GetDefinition throws ArgumentException for an unknown name.
 */
namespace Calnorex.Commons.Settings.Tasks
{
    using System;
    using System.Collections.Generic;
    using Calnorex.Commons.Models.Tasks.Definitions;

    [Serializable]
    public class TaskSettings : ISettings
    {
        private Dictionary<string, TaskDefinition> definitions;

        public TaskSettings(Dictionary<string, TaskDefinition> definitions)
        {
            this.definitions = definitions;
        }

        /// <summary>
        /// Leaves the dictionary null. The first Merge call then adopts the given dictionary;
        /// GetDefinition or Definitions used before that fail on the null field.
        /// </summary>
        public TaskSettings()
        {

        }

        public TaskDefinition GetDefinition(string name)
        {
            if(definitions.ContainsKey(name))
            {
                return definitions[name];
            }

            throw new ArgumentException(string.Format("No TaskDefinition with the name [{0}]", name));
        }

        /// <summary>
        /// When a dictionary already exists, the incoming entries are added one at a time, and the
        /// first name already present throws; entries added before that point remain. When none
        /// exists, the caller's dictionary object is stored directly, so later merges add into it.
        /// </summary>
        public void Merge(Dictionary<string, TaskDefinition> definitions)
        {
            if (this.definitions != null)
            {
                foreach (var key in definitions.Keys)
                {
                    if (this.definitions.ContainsKey(key))
                    {
                        throw new ArgumentException(string.Format("An element with the key: [{0}] already exists in the dictionary", key));
                    }

                    this.definitions.Add(key, definitions[key]);
                }
            }
            else
            {
                this.definitions = definitions;
            }
        }

        public IEnumerable<TaskDefinition> Definitions
        {
            get { return definitions.Values; }
        }
    }
}
