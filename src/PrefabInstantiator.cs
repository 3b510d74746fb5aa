/*
 * Declares inspector fields only; this class has no methods.
 */
using UnityEngine;

public class PrefabInstantiator : MonoBehaviour {
	public GameObject Prefab;
	public string NameMask;
	public int Quanity;
	public int StartFrom;
	public bool Execute;
}
