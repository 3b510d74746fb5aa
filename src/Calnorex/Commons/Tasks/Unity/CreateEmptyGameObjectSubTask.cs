/*
 * Creates an empty GameObject, named "_noname" unless "name" is given, and sets its local position
 * and scale, which default to zero and one. It publishes the transform as "output" and, when
 * "source" is given, attaches it under that GameObject or Component.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;
using UnityEngine;
using log4net;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Commons.Tasks.Unity
{
	public class CreateEmptyGameObjectSubTask : AbstractSubTask
	{

		public CreateEmptyGameObjectSubTask (Dictionary<string, ITaskParameter> parameters)
			: base (parameters)
		{
		}

		public override bool AtOnce ()
		{
			return true;
		}

		public override IEnumerator Update ()
		{
			object source = TryGetParameterValue<object> ("source", (System.Object) null);
			string goName = TryGetParameterValue("name", "_noname");
			GameObject go = new GameObject(goName);
			go.transform.localPosition = TryGetParameterValue("position", Vector3.zero);
			go.transform.localScale = TryGetParameterValue("scale", Vector3.one);
			SetParameterValue("output", go.transform);
			
			if (source != null) {
				if (source is GameObject) {
					UnityUtils.AttachToParent(go.transform, (source as GameObject).transform);
				} else {
					// Any source that is not a GameObject must be a Component, or this cast throws
					// InvalidCastException.
					UnityUtils.AttachToParent(go.transform, ((Component) source).transform);
				}
			}
			
			yield return null;
		}
	}
}
