/*
 * Deferred command that applies a hero customization. It then records the pedestal item's id and
 * the attributes derived from the customization, so its message can set them on that item.
 */
using System.Collections.Generic;
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Backend.Messages.Impl;
using Calnorex.Game.Services.Heroes;
using Calnorex.Game.Models.Units;

namespace Calnorex.Game.Backend.Commands.Impl
{
    public class CustomizeHeroCommand : DeferredCommand
    {
        private IHeroService HeroService { get; set; }

        [Parameter]
        public CustomizationInfo Customization { get; set; }

        private int itemId;
        
        private Dictionary<string, string> attributes;

        public override OperationResult Execute()
        {
            HeroService.CustomizeHero(Customization);

            // Read after CustomizeHero runs. If the message is built before Execute, it carries id
            // 0 and null attributes.
            itemId = HeroService.GetPedestal().Id;
            attributes = HeroService.GetAttributes(Customization);

            return new OperationResult();
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            return new SetAttributesMessage(itemId, attributes);
        }
    }
}
