/*
 * Pairs a switch name with a Lock, which stays null until something assigns it.
 */
using UnityEngine;

using Calnorex.Commons.Models.Locks;

namespace Calnorex.Commons.Models.Switches.Definitions
{
    public class SwitchDefinition
    {
        public SwitchDefinition(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The protected setter leaves renaming to subclasses.
        /// </summary>
        public string Name { get; protected set; }

        public Lock Lock { get; set; }
    }
}
