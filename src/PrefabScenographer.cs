/*
 * Instantiates prefab under this object and passes the same data to every IScenographer inside the
 * new instance, inactive ones included.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;

public class PrefabScenographer : MonoBehaviour, IScenographer
{
	public GameObject prefab;
	
	public void Execute(Dictionary<string, object> data)
	{
		GameObject backgroundGO = Instantiate(prefab);
		backgroundGO.transform.AttachToParent(transform);

		IScenographer[] scenographers = backgroundGO.GetComponentsInChildren<IScenographer>(true);
		foreach (IScenographer scenographer in scenographers)
		{
			scenographer.Execute(data);
		}
	}
}
