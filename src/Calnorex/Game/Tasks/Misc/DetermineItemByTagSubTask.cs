/*
 * Finds items with a given view tag on the current pathfinding grid and writes the first one to
 * the "item" parameter. If the list is null or empty, it throws ArgumentNullException naming the
 * tag and the owning task.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.PathFinding.Map;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Service.Grid;

namespace Calnorex.Game.Tasks.Misc
{
	public class DetermineItemByTagSubTask : AbstractSubTask
	{
		private string tag;

		private IGameGridService gridService;

		private PathFindingMapManager mapManager;

		public DetermineItemByTagSubTask(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			Setup();
			var items = gridService.GetItemsByViewTag(mapManager.CurrentGridCode, tag);
			if (items == null || items.Count == 0)
			{
				throw new ArgumentNullException(string.Format("No items tagged by '{0}' for Task: [{1}]", tag, Owner));
			}
			// When several items share the tag, only the first in the returned list is used.
			Item item = items[0];
			SetParameterValue("item", item);
			yield return null;
		}

		public override bool AtOnce()
		{
			return true;
		}

		private void Setup()
		{
			gridService = Context.Instance.GetObject<GameGridService>("gridService");
			mapManager = Context.Instance.GetObject<PathFindingMapManager>("mapManager");
			tag = GetParameterValue<string>("tag");
		}
	}
}
