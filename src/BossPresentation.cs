/*
 * Boss intro cinematic. Before the base setup runs the scenographers, it copies BackgroundPath
 * into ExtraData under the "backgroundPrefabPath" key that the background scenographers read.
 * After the base setup, it spawns the boss unit view.
 */
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Combat.Cinematics;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Users;

public class BossPresentation : InOutCinematic
{
	public Transform CharactersContainer;

	private BossPresentationInfo PresentationInfo { get { return info as BossPresentationInfo; } }

	#region Actor

	protected override void Init()
	{
		PresentationInfo.ExtraData["backgroundPrefabPath"] = PresentationInfo.BackgroundPath;

		base.Init();

		CreateUnit();
	}

	#endregion Actor

	private void CreateUnit()
	{
		ViewSettings vSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
		Calnorex.Commons.Models.Views.Definitions.ViewDefinition unitView = vSettings.GetViewDefinition(PresentationInfo.UnitCode);
		// The unit goes under the CharactersContainer child named after the view's holder name in
		// lower case, and is built with local vars for its level and the red team.
		Transform parent = CharactersContainer.FindChild(unitView.HolderName.ToLower());
		var itemViewFactory = Context.Instance.GetObject<ItemViewFactory>("itemViewFactory");
		ActorViewController unitAC = itemViewFactory.GetActorView(unitView.GetFullPrefabPath(), unitView.PresentationAnimator, UnitFacade.GetLocalVars(PresentationInfo.UnitLevel, Team.Red));
		unitAC.transform.AttachToParent(parent);
		// Resetting the local position and rotation makes the unit sit exactly on the holder.
		unitAC.gameObject.transform.localPosition = Vector3.zero;
		unitAC.gameObject.transform.localRotation = Quaternion.identity;
	}
}
