using System.Collections;
using System.Linq;
using UnityEngine;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.World;

/// <summary>
/// The "Map" world: the territories map with its HUD. Enable lays the map out (the first time)
/// and shows how it stands, with what changed since it was last shown; Disable pauses the
/// changes still to play and tears the HUD down.
/// </summary>
public class TerritoriesMapWorld : AbstractWorld
{
	public MapManager MapManager;

	private IHUDController hudController;

	public TerritoriesMapWorld()
	{
		NameId = "Map";
	}

	/// <summary>
	/// The camera controller of the map's scene.
	/// </summary>
	public override ICameraController GetCamera()
	{
		return GetComponentsInChildren<MonoBehaviour>().OfType<ICameraController>().FirstOrDefault();
	}

	public override IHUDController GetHud()
	{
		return hudController;
	}

	public override IEnumerator Enable(object param)
	{
		Transform tr = Object.Instantiate(AssetsManager.LoadPrefab<Transform>("GamePrefabs/UI/MapHUD"));
		tr.AttachToParent(CameraControllerProxy.Instance.GetLayerManager().hudPanel.transform);
		hudController = tr.GetComponent<IHUDController>();
		hudController.Show();

		MapManager.Build();
		MapManager.Refresh();
		MapManager.SetPauseMapVariations(false);
		yield return null;
	}

	public override IEnumerator Disable(object param)
	{
		MapManager.SetPauseMapVariations(true);
		if (hudController != null)
		{
			Object.Destroy(hudController.GetGameObject());
			hudController = null;
		}
		// Releases NGUI draw calls left inactive by the removed HUD.
		UIDrawCall.ReleaseInactive();
		yield return null;
	}
}
