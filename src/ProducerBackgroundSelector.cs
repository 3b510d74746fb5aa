/*
 * Picks a background prefab by matching the file-name part of "backgroundPrefabPath" exactly
 * against the skins list, falling back to defaultBackPrefab. The chosen prefab is instantiated
 * under this object, and its own scenographers run with the same data. If neither prefab is set,
 * nothing is created.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;

public class ProducerBackgroundSelector : MonoBehaviour, IScenographer
{
	[System.Serializable]
	public class BackData
	{
		public string name;
		public GameObject prefab;
	}

	public GameObject defaultBackPrefab;
	public List<BackData> skins = new List<BackData>();
	public void Execute(Dictionary<string, object> data)
	{
		string path = (string)data["backgroundPrefabPath"];
		path = path.Substring(path.LastIndexOf('/') + 1);
		BackData skin = GetSkin(path);
		GameObject backPrefab = skin == null ? defaultBackPrefab : skin.prefab;
		if (backPrefab != null)
		{
			GameObject backgroundGO = Instantiate(backPrefab);
			backgroundGO.transform.AttachToParent(transform);

			IScenographer[] scenographers = backgroundGO.GetComponentsInChildren<IScenographer>(true);
			foreach (IScenographer scenographer in scenographers)
			{
				scenographer.Execute(data);
			}
		}
	}

    BackData GetSkin(string name)
    {
        foreach (BackData skin in skins)
        {
            if (skin.name == name)
                return skin;
        }
        return null;
    }
}
