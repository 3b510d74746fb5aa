/*
 * Deferred command that collects a producer's resource by its code through the producer service,
 * and builds a message carrying that code.
 */
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Game.Services.Producers;
using Calnorex.Game.Backend.Messages.Impl;

namespace Calnorex.Game.Backend.Commands.Impl
{
    public class CollectResourceCommand : DeferredCommand
    {
        private IProducerService ProducerService { get; set; }

        [Parameter]
        public int Code { get; set; }

        public override OperationResult Execute()
        {
            ProducerService.CollectResource(Code);
            return new OperationResult();
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            return new CollectResourceMessage(Code);
        }
    }
}
