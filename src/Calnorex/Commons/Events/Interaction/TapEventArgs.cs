using System;
using Calnorex.Commons.Interaction;

namespace Calnorex.Commons.Events.Interaction
{
    /// <summary>
    /// The player tapped an interactive of the world.
    /// </summary>
    public class TapEventArgs : EventArgs
    {
        public TapEventArgs(IInteractive interactive)
        {
            Interactive = interactive;
        }

        public IInteractive Interactive { get; private set; }
    }
}
