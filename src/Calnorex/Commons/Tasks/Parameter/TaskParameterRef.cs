using System;
using Calnorex.Commons.Models.Tasks.Definitions;

namespace Calnorex.Commons.Tasks.Parameter
{
    /// <summary>
    /// Task parameter reference.
    /// A task parameter ref is a reference on a parameter defined in a parameter list.
    /// </summary>
    public class TaskParameterRef : ITaskParameter
    {
        private TaskParameter reference;
        private String name;

        /// <summary>
        /// Initializes a new instance of the <see cref="Calnorex.Commons.Tasks.Parameter.TaskParameterRef"/> class.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="reference">Reference.</param>
        public TaskParameterRef(string name, TaskParameter reference)
        {
            // The name may differ from the referenced parameter's, so one parameter can be exposed
            // under another name.
            this.name = name;
            this.reference = reference;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public String Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public object Value
        {
            get
            {
                // Reads and writes go straight to the shared TaskParameter, so every ref to it
                // sees the same value. A null reference throws here.
                return reference.Value;
            }
            set
            {
                reference.Value = value;
            }
        }

        /// <summary>
        /// Gets the definition.
        /// </summary>
        /// <value>The definition.</value>
        public TaskParameterDefinition Definition
        {
            get
            {
                // Comes from the referenced parameter, not from this ref.
                return reference.Definition;
            }
        }
    }
}
