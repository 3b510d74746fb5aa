/*
 * Loads a prefab by name through AssetsManager.Load2 and stores it in the "resource" parameter.
 * The ".prefab" extension is always appended, so "Units/Tank" is requested as "Units/Tank.prefab".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Unity;

namespace Calnorex.Commons.Tasks.Unity {
	public class LoadResourceSubTask : AbstractSubTask {
		public LoadResourceSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			var resourceName = GetParameterValue<string>("resourceName");
			var resourceExtension = "prefab";

			object resource = AssetsManager.Load2<UnityEngine.Object>(resourceName + "." + resourceExtension);

			// A failed load logs an error and then throws with the requested name and the Owner
			// task, so "resource" is never written.
			if (resource == null) {
				UnityEngine.Debug.LogError("TODO: add resource extension param");
				throw new NullReferenceException(string.Format("Can't load a resource with the path [{0}] - for task: [{1}]", resourceName, Owner));
			}
			SetParameterValue("resource", resource);

			yield return null;
		}
	}
}
