using System;
using System.Collections.Generic;
using Calnorex.Commons.Events;
using Calnorex.Commons.Models.Tutorials.Definitions;

namespace Calnorex.Commons.Services.Tutorials
{
    /// <summary>
    /// A tutorial, or instant messages, became available on a game event (OriginalArgs).
    /// </summary>
    public class TutorialServiceEventArgs : EventArgs
    {
        public TutorialServiceEventArgs(BasicEventArgs originalArgs, List<TutorialDefinition> instantMessages)
        {
            OriginalArgs = originalArgs;
            InstantMessages = instantMessages;
        }

        public BasicEventArgs OriginalArgs { get; private set; }

        /// <summary>
        /// The ignorable tutorials that became available; empty for a tutorial.
        /// </summary>
        public List<TutorialDefinition> InstantMessages { get; private set; }
    }
}
