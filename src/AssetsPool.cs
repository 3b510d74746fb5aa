/*
 * Scene singleton that finds inspector-assigned assets by name, using a name array that Awake
 * fills at the same indices as the assets.
 */
using UnityEngine;

public class AssetsPool : MonoBehaviour {
	private static AssetsPool instance;
	public static AssetsPool Instance {
		get {
			return instance;
		}
	}

	private string[] names;
	public Object[] assets;

	private void Awake() {
		if (Instance == null) {
			instance = this;
			names = new string[assets.Length];
			for (int i = 0; i < assets.Length; i++) {
				names[i] = assets[i].name;
			}
		}
	}

	public T GetAsset<T>(string name) where T : UnityEngine.Object {
		T obj = null;
		
		// On duplicate names the first match wins; an unknown name or a wrong type returns null.
		int index = System.Array.IndexOf(names, name);
		if (index >= 0) {
			obj = assets[index] as T;
		}

		return obj;
	}

	private void OnDestroy() {
		instance = null;
	}
}
