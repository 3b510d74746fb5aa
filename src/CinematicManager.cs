/*
 * Loads and runs one cinematic on its own game object. LoadCinematic creates a "cinematicLoader"
 * object with this component and stores the info. On Init, a coroutine shows a loading popup,
 * waits two frames, instantiates the cinematic prefab and hands it the info. It then hides the
 * popup, polls every frame until the cinematic is Completed, and removes itself. Removal also
 * removes the cinematic and hides the popup. If the prefab fails to load, the error is logged and
 * the manager removes itself with Loading still true.
 */
using System.Collections;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Unity;
using Calnorex.Game.Combat.Cinematics;

public class CinematicManager : Actor
{
	private CinematicInfo info;
	private FlagTrigger loadingTrigger;

	public CinematicManager()
	{
		Loading = true;
	}

	public override bool RequiresContext
	{
		get { return false; }
	}

	public static bool AutoplayCinematic { get; set; }

	#region Data

	public static CinematicManager LoadCinematic(CinematicInfo info)
	{
		AutoplayCinematic = false;
		GameObject go = new GameObject("cinematicLoader");
		CinematicManager manager = go.AddComponent<CinematicManager>();
		manager.SetInfo(info);
		return manager;
	}

	#endregion Data

	#region Load prefab

	protected virtual string LoadingPrefab { get { return "Popups/blackLoadingPopup"; } }
	public BaseCinematic Cinematic { get; private set; }

	public bool Loading { get; private set; }

	public bool Completed
	{
		get { return Cinematic != null && Cinematic.Completed; }
	}

	#region Actor

	protected override void Init()
	{
		base.Init();

		StartCoroutine(LoadAndPlayCinematic());
	}

	#endregion Actor

	private void SetInfo(CinematicInfo info)
	{
		this.info = info;
	}

	private IEnumerator LoadAndPlayCinematic()
	{
		ShowLoading();

		// Two frames pass between showing the loading popup and the prefab load.
		yield return null;
		yield return null;
		GameObject cinematicGO = null;

		GameObject cinematicPrefab = AssetsManager.LoadPrefab<GameObject>(info.PrefabPath);
		cinematicGO = cinematicPrefab != null ? Instantiate(cinematicPrefab) : null;

		if (cinematicGO == null)
		{
			Debug.LogErrorFormat("Error loading cinematic asset: {0}", info.PrefabPath);
		}
		else
		{
			Cinematic = cinematicGO.GetComponent<BaseCinematic>();
			Cinematic.SetInfo(info);

			Loading = false;
			HideLoading();

			while (!Cinematic.Completed)
			{
				yield return null;
			}
		}

		Remove();
	}

	private void ShowLoading()
	{
		// Any earlier popup is released first, so only one trigger is outstanding at a time.
		HideLoading();

		loadingTrigger = new FlagTrigger();
		LayerManager lm = CameraControllerProxy.Instance.GetLayerManager();
		var taskConfiguredManager = Context.Instance.GetObject<TaskConfiguredManager>();
		// The popup stays up until HideLoading sets this trigger's Flag to true.
		taskConfiguredManager.Execute("ShowLoading", new { LoadingPrefab, lm.popupsPanel.transform, loadingTrigger }, string.Empty);
	}

	private void HideLoading()
	{
		if (loadingTrigger != null)
		{
			loadingTrigger.Flag = true;
			loadingTrigger = null;
		}
	}

	#endregion Load prefab

	#region Removing

	protected override void Removing()
	{
		base.Removing();

		StopAllCoroutines();
		HideLoading();
		if (Cinematic != null)
		{
			Cinematic.Remove();
			Cinematic = null;
		}
	}

	#endregion Removing
}
