using System.Collections.Generic;
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Game.Backend.Messages.Impl;
using Calnorex.Game.Services.Ships;

namespace Calnorex.Game.Backend.Commands.Impl
{
    public class SetShipEquipmentsCommand : DeferredCommand
    {
        private IShipService ShipService { get; set; }

        /// <summary>
        /// The codes of the pieces the ship carries from now on.
        /// </summary>
        [Parameter]
        public List<int> Codes { get; set; }

        [Parameter]
        public OperationFlag[] Flags { get; set; }

        /// <summary>
        /// The pieces new aboard are paid for here, and the server gets the same codes and flags.
        /// </summary>
        public override OperationResult Execute()
        {
            var context = new BasicOperationContext(Flags);
            ShipService.SetEquippedItems(Codes, context);
            return new OperationResult(GetInfo(context));
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            return new SetShipEquipmentsMessage(Codes, Flags);
        }
    }
}
