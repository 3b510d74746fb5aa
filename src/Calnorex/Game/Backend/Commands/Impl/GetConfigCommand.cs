using Calnorex.Commons.Backend.Messages;
using Calnorex.Game.Backend.Messages.Impl;

namespace Calnorex.Game.Backend.Commands.Impl
{
    /// <summary>
    /// Asks the server for its configuration and the versioning again.
    /// </summary>
    public class GetConfigCommand : SynchronizeCommand
    {
        protected override OnlineMessage CreateCustomMessage()
        {
            return new GetConfigMessage(Language, GamingStats);
        }
    }
}
