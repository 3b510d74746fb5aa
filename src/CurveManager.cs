/*
 * Holds animation curves assigned in the inspector and serves them by name through a static
 * instance that stays loaded across scene changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CurveManager : MonoBehaviour
{
	public static CurveManager instance;

	[Serializable] public class AnimationEntry { public string name; public AnimationCurve curve; }

	public AnimationEntry[] curvesEntries;
	private Dictionary<string, AnimationCurve> curves;

    private void Start()
	{
		instance = this;
		curves = new Dictionary<string, AnimationCurve>();
		// A later entry with the same name overwrites an earlier one.
		foreach (AnimationEntry ae in curvesEntries) { curves[ae.name] = ae.curve; }
		GameObject.DontDestroyOnLoad(this);
	}

	/// <summary>
	/// Throws KeyNotFoundException for an unknown id, and fails before Start has built the
	/// dictionary.
	/// </summary>
	public AnimationCurve GetCurve(string id) { return curves[id]; }

	// Update is called once per frame
	void Update () {
	
	}
}
