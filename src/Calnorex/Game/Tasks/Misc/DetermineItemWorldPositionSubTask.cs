/*
 * Takes an item id from the "target" parameter, gets that item's controller from the item facade,
 * and writes the controller's Center to "position" as a world position.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Actors;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Facades.Items;

namespace Calnorex.Game.Tasks.Misc
{
	public class DetermineItemWorldPositionSubTask : AbstractSubTask
	{
		private int target;

		private GameItemFacade itemFacade;

		public DetermineItemWorldPositionSubTask(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			Setup();
			// A missing controller is not checked for here, so the next line fails.
			IItemController controller = itemFacade.GetItemControllerById(target);
			SetParameterValue("position", controller.Center);
			yield return null;
		}

		public override bool AtOnce()
		{
			return true;
		}

		private void Setup()
		{
			itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			target = GetParameterValue<int>("target");
		}
	}
}
