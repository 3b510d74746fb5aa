/*
 * Replaces the model a combat unit displays with the view of another definition. The mutation code
 * selects a view definition, and its prefab path and combat animator go to the item view factory.
 * Local variables built from the given level and team and an empty customization go with them. The
 * new view is attached to the target with the definition's anchors, and a dead target is put back
 * into a death pose.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Units;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;


using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Models.Views.Definitions;

using Calnorex.Game.Settings.Units;
using Calnorex.Game.Models.Users;

namespace Calnorex.Game.Tasks.Combat
{
	public class MutateUnitSubTask : AbstractSubTask
	{
		public MutateUnitSubTask(Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override bool AtOnce()
		{
			return true;
		}

		public override IEnumerator Update()
		{
			CombatUnitController target = GetParameterValue<CombatUnitController>("target");

			int mutationCode = GetParameterValue<int>("mutationCode");
			int mutationLevel = GetParameterValue<int>("mutationLevel");
			Team mutationTeam = GetParameterValue<Team>("mutationTeam");

			CombatManager combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
			ViewSettings viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
			CombatViewSettings unitViewSettings = SettingsModel.Instance.GetSettings<CombatViewSettings>();
			ItemViewFactory viewFactory = Context.Instance.GetObject<ItemViewFactory>("itemViewFactory");

			ViewDefinition mutationViewDef = viewSettings.GetViewDefinition(mutationCode);
			// The level and team passed as parameters, not values read from the target, feed the
			// new view's local variables.
			ActorViewController mutatedView = viewFactory.GetActorView(mutationViewDef.GetFullPrefabPath(), mutationViewDef.CombatAnimator, UnitFacade.GetLocalVars(mutationLevel, mutationTeam, CustomizationInfo.Empty()));

			target.SetView(mutatedView, mutationViewDef.Anchors);

			// This runs after SetView, so the default death animation from the combat view
			// settings plays on whatever view the controller holds once the swap is done.
			if (target.Dead)
			{
				target.viewController.PlayAnimation(unitViewSettings.AnimationsDefinition.DefaultDeathAnimation);
			}

			yield return null;
		}
	}
}
