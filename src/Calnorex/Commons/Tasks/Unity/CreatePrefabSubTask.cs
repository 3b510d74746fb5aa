/*
 * Produces a prefab instance in one step, either by cloning an "original" Transform or by taking
 * an instance from PrefabsPoolManager by pool and prefab name. It then optionally places, rescales
 * and parents that instance, schedules its release or destruction, and publishes it as "prefab".
 * GetPrefabName is virtual, so a subclass can supply the name another way.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using log4net;
using UnityEngine;
using Calnorex.Commons.Utils.Reflection;

namespace Calnorex.Commons.Tasks.Unity
{
	public class CreatePrefabSubTask : AbstractSubTask
	{
		public CreatePrefabSubTask (Dictionary<string, ITaskParameter> parameters)
			: base (parameters)
		{
		}
		
		public override bool AtOnce ()
		{
			return true;
		}
		
		public override IEnumerator Update ()
		{
			string prefabName = GetPrefabName();
			string poolName = TryGetParameterValue("poolName", "default");
			Transform original = TryGetParameterValue("original", (Transform) null);
			object root = TryGetParameterValue<object> ("root", (object) null);
			string rootAnchor = TryGetParameterValue<string> ("rootAnchor", (string) null);
			bool poolInstance = TryGetParameterValue("poolInstance", true);
			bool resetScale = TryGetParameterValue("resetScale", false);
			
			float? destroyTime = null;
			if (HasParameterValue ("destroyTime")) {
				destroyTime = GetParameterValue<float>("destroyTime");
			}
			
			Transform originalTransform = null;
			if (original == null){
				if (!string.IsNullOrEmpty (prefabName)) {
					// The pool defaults to "default" and poolInstance to true. The returned
					// instance is itself the result and is not cloned again.
					originalTransform = PrefabsPoolManager.Instance.GetPrefabInstance (poolName, prefabName, poolInstance).transform;
				}
			} else {
				originalTransform = original;
			}
			
			if (originalTransform != null) {
				Transform child = null;
				
				if (HasParameterValue ("position") || HasParameterValue("rotation")) {
					Vector3 position = TryGetParameterValue("position", Vector3.zero);
					Quaternion rotation = TryGetParameterValue("rotation", Quaternion.identity);


					// A clone of original is created at position and rotation; a pool instance
					// instead gets position as its local position and rotation as its world
					// rotation.
					if (original != null){
						child = Object.Instantiate(originalTransform, position, rotation) as Transform;
					} else {
						child = originalTransform;
						child.localPosition = position;
						child.rotation = rotation;
					}
					// With setLocal, both values are reapplied as local position and rotation,
					// before any parenting.
					if (TryGetParameterValue ("setLocal", false)) {
						child.localPosition = position;
						child.localRotation = rotation;
					}
				} else if (original != null) {
					child = Object.Instantiate(originalTransform) as Transform;
				}else {
					child = originalTransform;
				}
				if (resetScale){
					child.localScale = Vector3.one;
				}
				
				if (root != null) {
					Transform parentTransform = null;
					// An ActorViewController anchor is used only with a non-empty rootAnchor;
					// otherwise a Transform, other Component or GameObject root gives the parent.
					if (root is ActorViewController && !string.IsNullOrEmpty (rootAnchor)) {
						parentTransform = (root as ActorViewController).GetAnchor (rootAnchor);
					} else if (root is Transform) {
						parentTransform = root as Transform;
					} else if (root is Component) {
						parentTransform = (root as Component).transform;
					} else if (root is GameObject) {
						parentTransform = (root as GameObject).transform;
					}
					UnityUtils.AttachToParent (child, parentTransform);
				}
				
				if (destroyTime != null) {
					// Objects carrying PooleablePrefab are handed back through Release after
					// destroyTime seconds instead of being destroyed.
					PooleablePrefab pooleable = child.gameObject.GetComponent<PooleablePrefab>();
					if (pooleable == null){
						Object.Destroy (child.gameObject, destroyTime.Value);
					} else {
						pooleable.Release(destroyTime.Value);
					}
				}

				TrySetParameterValue ("prefab", child);
			}
			yield return null;
		}

		protected virtual string GetPrefabName() 
		{
			return TryGetParameterValue<string>("prefabName", null);
		}

	}
}
