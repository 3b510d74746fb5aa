/*
 * Derives a display name for the reward tied to an item and writes it to the "output" parameter.
 * The item's state suffix is parsed as an item definition id. The definition's name then maps to
 * "Tool" for three tool names or is capitalised, so "wood" becomes "Wood".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Items;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;

namespace Calnorex.Game.Tasks.Misc
{
	public class SelectStringReward : AbstractSubTask
	{
		private GameItemFacade facade;

		private Item item;

		public SelectStringReward(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			Setup();

			var rewardName = GetRewardName();

			if (rewardName == "hammer" || rewardName == "nail" || rewardName == "handsaw") {
				rewardName = "Tool";
			} else {
				// Only the first character is upper-cased; an empty name makes Substring(0, 1)
				// throw ArgumentOutOfRangeException.
				rewardName = string.Format("{0}{1}", rewardName.Substring(0,1).ToUpper(), rewardName.Substring(1));
			}

			SetParameterValue("output", rewardName);

			yield return null;
		}

		public override bool AtOnce()
		{
			return true;
		}

		private void Setup()
		{
			facade = Context.Instance.GetObject<GameItemFacade>("itemFacade");

			item = GetParameterValue<Item>("item");
		}

		private string GetRewardName()
		{
			var stateName = facade.GetCurrentSufixStateName(item.Id);

			int id;

			// A suffix that fails to parse leaves id at 0, so definition 0 is looked up.
			int.TryParse(stateName, out id);

			var itemDefinition = facade.GetItemDefinition(id);

			return itemDefinition.Name;
		}
	}
}
