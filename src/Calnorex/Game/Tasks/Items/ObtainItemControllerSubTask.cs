/*
 * Resolves an item controller from the item facade by the "id" parameter and publishes it as
 * "itemController". When the lookup returns null, it throws NullReferenceException naming the id
 * and the owning task.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Actors;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Facades.Items;

namespace Calnorex.Game.Tasks.Items
{
	public class ObtainItemControllerSubTask : AbstractSubTask
	{
		private GameItemFacade itemFacade;

		private int id;

		public ObtainItemControllerSubTask(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			Setup();
			IItemController itemController = itemFacade.GetItemControllerById(id);

			if (itemController == null)
			{
				throw new System.NullReferenceException(string.Format("Can't find item controller for id: [{0}] for task: [{1}]", id, Owner));
			}

			SetParameterValue("itemController", itemController);
			yield return null;
		}

		public override bool AtOnce()
		{
			return true;
		}

		private void Setup()
		{
			// Both the facade and the id are read again on every run.
			itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			id = GetParameterValue<int>("id");
		}
	}
}
