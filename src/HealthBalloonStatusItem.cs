/*
 * Builds a single icon in a health balloon's status grid, bound to a Status and the status type
 * view it depicts. Create instantiates the prefab and sets both values. Init then sets the sprite
 * from the view's icon name, so DamageTypeView must be set before Init runs.
 */
using UnityEngine;
using Calnorex.Game.Models.Units.Statuses;
using Calnorex.Game.Models.Units;
using Definitions = Calnorex.Game.Models.Combat.Definitions;
using Unity = Calnorex.Commons.Unity;
using Utils = Calnorex.Commons.Utils;

public class HealthBalloonStatusItem : Actor
{
	public UISprite Icon;

	public override bool RequiresContext
	{
		get { return false; }
	}

	public static HealthBalloonStatusItem Create(Status status, Definitions.StatusTypeViewDefinition damageTypeView)
	{
		GameObject go = (GameObject) Instantiate(Unity.AssetsManager.LoadPrefab<GameObject>("GamePrefabs/UI/Combat/HealthBalloonStatusItem"));

		HealthBalloonStatusItem ret = go.GetComponent<HealthBalloonStatusItem>();
		ret.Status = status;
		ret.DamageTypeView = damageTypeView;
		return ret;
	}

	/// <summary>
	/// HealthBalloon compares Status and DamageTypeView by reference to avoid duplicate icons.
	/// </summary>
	public Status Status { get; private set; }

	public Definitions.StatusTypeViewDefinition DamageTypeView { get; private set; }

	protected override void Init()
	{
		base.Init();
		Utils.View.NGUIUtils.ChangeSprite(Icon, null, DamageTypeView.IconName, true);
	}
}
