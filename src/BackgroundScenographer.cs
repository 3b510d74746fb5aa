/*
 * Loads the prefab named by the "backgroundPrefabPath" entry, parents it under placeHolder, then
 * deactivates each descendant found at the relative paths in objPathToHide; paths that match
 * nothing are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;

public class BackgroundScenographer : MonoBehaviour, IScenographer
{
	public const string PATH_KEY = "backgroundPrefabPath";

	public Transform placeHolder;

	public string[] objPathToHide;

	public void Execute(Dictionary<string, object> data)
	{
		GameObject backgroundGO = UnityUtils.LoadPrefab((string)data[PATH_KEY]);
		backgroundGO.transform.AttachToParent(placeHolder);

		foreach (var path in objPathToHide)
		{
			var hideTransform = backgroundGO.transform.Find(path);
			if (hideTransform != null)
				hideTransform.gameObject.SetActive(false);
		}
	}
}
