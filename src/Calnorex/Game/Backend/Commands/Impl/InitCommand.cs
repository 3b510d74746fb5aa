using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Game.Backend.Messages.Impl;

namespace Calnorex.Game.Backend.Commands.Impl
{
    /// <summary>
    /// Starts the player's game on the server, which answers with the player's world.
    /// </summary>
    public class InitCommand : SynchronizeCommand
    {
        /// <summary>
        /// Asks for the whole world even when the server thinks the client has it.
        /// </summary>
        [Parameter]
        public bool Force { get; set; }

        protected override OnlineMessage CreateCustomMessage()
        {
            return new InitMessage(Force, Language, GamingStats);
        }
    }
}
