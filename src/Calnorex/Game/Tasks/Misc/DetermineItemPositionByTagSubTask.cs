/*
 * Finds items with a view tag on the current grid and writes the first item's tile position to
 * "position". A null list throws ArgumentNullException. An empty list completes without writing
 * anything, so whatever value "position" had before is kept.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.PathFinding.Map;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Service.Grid;

namespace Calnorex.Game.Tasks.Misc
{
	public class DetermineItemPositionByTagSubTask : AbstractSubTask
	{
		private string tag;

		private IGameGridService gridService;

		private PathFindingMapManager mapManager;

		public DetermineItemPositionByTagSubTask(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{		}

		public override IEnumerator Update()
		{
			Setup();

			var items = gridService.GetItemsByViewTag(mapManager.CurrentGridCode, tag);
			if (items == null)
			{
				throw new System.ArgumentNullException(string.Format("No items tagged by '{0}'", tag));
			}

			if (items != null && items.Count > 0)
			{
				// When several items match, the first one wins.
				Item item = items[0];
				SetParameterValue("position", item.Position);
			}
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
