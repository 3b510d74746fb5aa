/*
 * Deferred command that buys a mission by its code through the map service and builds a message
 * carrying the same code. Execute returns an empty result.
 */
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Game.Services.Maps;
using Calnorex.Game.Backend.Messages.Impl;

namespace Calnorex.Game.Backend.Commands.Impl
{
    public class BuyMissionCommand : DeferredCommand
    {
        private IMapService MapService { get; set; }

        [Parameter]
        public int MissionCode { get; set; }

        public override OperationResult Execute()
        {
            MapService.BuyMission(MissionCode);
            return new OperationResult();
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            return new BuyMissionMessage(MissionCode);
        }
    }
}
