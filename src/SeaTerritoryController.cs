/*
 * Shows whether a sea route is visible by tinting its child sprite named "path". SetState reads
 * visibility from a map snapshot and sets the tint at once. UpdateVisible records a later change
 * and hands back a task to run for it.
 */
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Controller.Common.Maps;
using Calnorex.Game.Models.Maps;
using Calnorex.Commons.Tasks;

public class SeaTerritoryController : TerritoryController
{
	protected override void ConfigureTerrainState()
	{
		//no configuration
	}

	public override void SetState(MapSnapshot snapShot, MapVariation mapVariation)
	{
		mapSnapshot = snapShot;
		this.mapVariation = mapVariation;

		// Visibility is looked up by this territory's Code; the sprite is then white when visible
		// and a fixed RGBA tint when not.
		IsVisible = snapShot.IsSeaRouteVisible(Code);

		UISprite path = UnityUtils.GetComponentByName<UISprite>(gameObject, "path");

		var hideMapEntityColor = ColorUtils.Create(202, 187, 171, 255);
        var showMapEntityColor = UnityEngine.Color.white;

		if (IsVisible)
		{
            path.color = showMapEntityColor;
		}
		else
		{
            path.color = hideMapEntityColor;
		}
	}

	public override ITask UpdateVisible(bool visible)
	{
		// The task is built only when visibility actually changes, and IsVisible is updated before
		// the task is created.
		if (IsVisible != visible)
		{
			IsVisible = visible;

			UISprite path = UnityUtils.GetComponentByName<UISprite>(gameObject, "path");

			return TaskManager.Create("TransformSeaTerritory", new TransformSeaTerritoryTask(path, Center, CameraControllerProxy.Instance.GetController(), GetCameraSpeed()));
		}

		// Null means nothing changed, so callers must check for it before using the result.
		return null;
	}
}
