/*
 * Resolves an item controller by id through GameItemFacade and stores it in the itemController
 * parameter. Setup reads the facade and the id before the lookup.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Facades.Items;

namespace Calnorex.Game.Tasks.Items
{
    /// <summary>
    /// Using the GameItemFacade of the Commune layer, fetches an item controller 
    /// given an item ID.
    /// </summary>
    public class GetItemControllerSubTask : AbstractSubTask
    {
        private GameItemFacade itemFacade;
        private int id; // The ID of the item to fetch

        public GetItemControllerSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
        {
        }

        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            this.Setup();

            var itemController = this.itemFacade.GetItemControllerById(this.id);
            // A missing controller throws NullReferenceException naming the id and the owning
            // task, so the failure surfaces here instead of a null being stored as the result.
            if (null == itemController)
            {
                throw new System.NullReferenceException(
                    string.Format("Can't find item controller for id: [{0}] for task: [{1}]", this.id, this.Owner));
            }

            this.SetParameterValue("itemController", itemController);

            yield return null;
        }

        private void Setup()
        {
            this.itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
            this.id = this.GetParameterValue<int>("id");
        }
    }
}
