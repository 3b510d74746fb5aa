/*
 * Plays the reward effect for an item at a named anchor on a target character. Setup resolves the
 * effects manager, the item facade and the parameters. The reward name comes from parsing the
 * item's state suffix as an item definition id. The three tool names go to CollectTool, and every
 * other name goes to ShowRewards with a teamId replacement. The task completes in one step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Effects;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Users;

namespace Calnorex.Game.Tasks.View
{
	public class ShowRewardSubTask : AbstractSubTask
	{
		private EffectsManager effectsManager;
		private GameItemFacade facade;

		private Item item;
		private string anchorName;

		private CharacterActorController target;

		public ShowRewardSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters)
		{
		}

		public override IEnumerator Update()
		{
			Setup();

			Dictionary<string, string> teamReplacement = new Dictionary<string, string>();
			// ToString gives the member name, so the replacement value is "Blue".
			teamReplacement.Add("teamId", Team.Blue.ToString());

			var anchor = GetAnchor();

			var rewardName = GetRewardName();

			if (rewardName == "hammer" || rewardName == "nail" || rewardName == "handsaw")
			{
				effectsManager.CollectTool(anchor.position, rewardName);
			}
			else
			{
				effectsManager.ShowRewards(anchor.position, rewardName, teamReplacement);
			}

			yield return null;
		}

		public override bool AtOnce()
		{
			return true;
		}

		private void Setup()
		{
			effectsManager = Context.Instance.GetObject<EffectsManager>("effectsManager");
			facade = Context.Instance.GetObject<GameItemFacade>("itemFacade");

			target = GetParameterValue<CharacterActorController>("target");
			anchorName = GetParameterValue<string>("anchorName");
			item = GetParameterValue<Item>("item");
		}

		private Transform GetAnchor()
		{
			// The first ActorViewController on the target or its children supplies the anchor.
			var viewController = target.GetComponentInChildren<ActorViewController>();

			return viewController.GetAnchor(anchorName);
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
