/*
 * Equips the hero with a list of item codes, both locally through the hero service and in the
 * message to the server.
 */
using System.Collections.Generic;
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Game.Backend.Messages.Impl;
using Calnorex.Game.Services.Heroes;

namespace Calnorex.Game.Backend.Commands.Impl
{
    public class SetHeroEquipmentsCommand : DeferredCommand
    {
        private IHeroService HeroService { get; set; }

        /// <summary>
        /// The codes of the pieces the hero wears from now on.
        /// </summary>
        [Parameter]
        public List<int> Codes { get; set; }

        public override OperationResult Execute()
        {
            // The same list instance goes to the service and to the message.
            HeroService.SetEquippedItems(Codes);
            return new OperationResult();
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            return new SetHeroEquipmentsMessage(Codes);
        }
    }
}
