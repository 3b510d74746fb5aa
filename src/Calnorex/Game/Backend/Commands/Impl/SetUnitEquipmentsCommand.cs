/*
 * Sets which items one unit wears. Code picks the unit and Equipments lists the item codes, which
 * pass unchanged to the unit service and to the server message.
 */
using System.Collections.Generic;
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Game.Backend.Messages.Impl;
using Calnorex.Game.Services.Units;

namespace Calnorex.Game.Backend.Commands.Impl
{
    public class SetUnitEquipmentsCommand : DeferredCommand
    {
        private IUnitService UnitService { get; set; }

        /// <summary>
        /// Identifies the unit whose equipment is replaced.
        /// </summary>
        [Parameter]
        public int Code { get; set; }

        /// <summary>
        /// The codes of the pieces (runes) the unit wears from now on.
        /// </summary>
        [Parameter]
        public List<int> Equipments { get; set; }

        public override OperationResult Execute()
        {
            UnitService.SetEquippedItems(Code, Equipments);
            return new OperationResult();
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            return new SetUnitEquipmentsMessage(Code, Equipments);
        }
    }
}
