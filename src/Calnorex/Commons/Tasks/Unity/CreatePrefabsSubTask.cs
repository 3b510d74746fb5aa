/*
 * Takes count instances of one prefab from PrefabsPoolManager, with count defaulting to 1. Each
 * instance is placed, rescaled, parented and scheduled for release, and the whole set is stored as
 * "prefabs". Placement comes from per-index arrays when either initialPositions or
 * initialRotations is present. Otherwise it uses the single initialPosition and initialRotation
 * shared by all. GetPosition, GetRotation and GetTransform turn array entries into world positions
 * and rotations.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using log4net;
using UnityEngine;

namespace Calnorex.Commons.Tasks.Unity
{
	public class CreatePrefabsSubTask : AbstractSubTask
	{
		public CreatePrefabsSubTask (Dictionary<string, ITaskParameter> parameters)
			: base (parameters)
		{
		}

		public override bool AtOnce ()
		{
			return true;
		}

		public override IEnumerator Update ()
		{
			string poolName = TryGetParameterValue("poolName", "default");
			bool poolInstance = TryGetParameterValue("poolInstance", true);
			int count = TryGetParameterValue("count", 1);
			string prefabName = GetPrefabName();			
			object root = TryGetParameterValue<object> ("root", (object) null);
			bool resetScale = TryGetParameterValue("resetScale", false);
			float? destroyTime = null;
			if (HasParameterValue ("destroyTime")) {
				destroyTime = GetParameterValue<float>("destroyTime");
			}
			
			Transform[] children = new Transform[count];
			for(int i = 0; i < count; ++i) {
				Transform prefab = PrefabsPoolManager.Instance.GetPrefabInstance (poolName, prefabName, poolInstance).transform;
				// Arrays are read by index i, so each given array needs at least count entries; a
				// missing array leaves that value at zero or identity. With count 3 and three
				// Transforms in initialPositions, each instance takes the world position of its
				// matching Transform.
				if (HasParameterValue ("initialPositions") || HasParameterValue("initialRotations")) {
					object[] initialPositions = TryGetParameterValue<object[]>("initialPositions", null);
					object[] initialRotations = TryGetParameterValue<object[]>("initialRotations", null);
					prefab.position = (initialPositions != null) ? GetPosition(initialPositions[i]) : Vector3.zero;
					prefab.rotation = (initialRotations != null) ? GetRotation(initialRotations[i]) : Quaternion.identity;
				} else if (HasParameterValue ("initialPosition") || HasParameterValue ("initialRotation")) {
					// The same position and rotation go to every instance; either one absent falls
					// back to zero or identity.
					prefab.position = TryGetParameterValue<Vector3>("initialPosition", Vector3.zero);
					prefab.rotation = TryGetParameterValue<Quaternion>("initialRotation", Quaternion.identity);
				}

				if (resetScale) {
					prefab.localScale = Vector3.one;
				}

				children[i] = prefab;
			
				if (root != null) {
					
					// A Transform[] root gives each instance its own parent by index, so it also
					// needs count entries. A Component or GameObject root parents every instance
					// under one transform.
					if (root is Transform[]) {
						UnityUtils.AttachToParent(children[i], (root as Transform[])[i]);
					} else if (root is Component) {
						UnityUtils.AttachToParent(children[i], (root as Component).transform);
					} else if (root is GameObject) {
						UnityUtils.AttachToParent(children[i], (root as GameObject).transform);
					}					
				}
				if (destroyTime != null) {
					PooleablePrefab pooleable = children[i].gameObject.GetComponent<PooleablePrefab>();
					if (pooleable == null){
						Object.Destroy (children[i].gameObject, destroyTime.Value);
					} else {
						pooleable.Release(destroyTime.Value);
					}
				}
			}
			
			SetParameterValue ("prefabs", children);

			yield return null;
		}
		
		protected virtual string GetPrefabName() 
		{
			// The name is read with GetParameterValue rather than a TryGet with a default, so
			// prefabName must be present.
			return GetParameterValue<string>("prefabName");
		}

		/// <summary>
		/// A Vector3 entry is used as is; a Transform, GameObject or Component gives its world
		/// position; anything else, including null, gives zero.
		/// </summary>
		private Vector3 GetPosition(object source) {
			if (source != null) {
				if (source is Vector3) {
					return ((Vector3) source);
				} else {
					Transform t = GetTransform(source);
					if (t != null) {
						return t.position;
					}
				}
			}
			return Vector3.zero;
		}
		
		private Quaternion GetRotation(object source) {
			if (source != null) {
				if (source is Quaternion) {
					return ((Quaternion) source);
				} else {
					Transform t = GetTransform(source);
					if (t != null) {
						return t.rotation;
					}
				}
			}
			return Quaternion.identity;
		}
		
		private Transform GetTransform(object source) {
			Transform t = null;
			if (source != null) {
				if (source is Transform) {
					t = (Transform) source;
				} else if (source is GameObject) {
					t = (source as GameObject).transform;
				} else if (source is Component) {
					t = (source as Component).transform;
				}
			}
			return t;
		}

	}
}
