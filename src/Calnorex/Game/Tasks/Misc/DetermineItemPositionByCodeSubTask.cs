/*
 * Finds items with a numeric code on the current grid and writes the first item's position to
 * "position". A null list throws ArgumentNullException. An empty list finishes without setting
 * "position", so any earlier value stays.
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
	public class DetermineItemPositionByCodeSubTask : AbstractSubTask
	{
		private int code;

		private IGameGridService gridService;

		private PathFindingMapManager mapManager;

		public DetermineItemPositionByCodeSubTask(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{		}

		public override IEnumerator Update()
		{
			Setup();

			var items = gridService.GetItemsByCode(mapManager.CurrentGridCode, code);
			if (items == null)
			{
				throw new System.ArgumentNullException(string.Format("No items with code '{0}'", code));
			}

			if (items != null && items.Count > 0)
			{
				// With several matches, the first in the list is the one used.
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
			code = GetParameterValue<int>("code");
		}
	}
}
