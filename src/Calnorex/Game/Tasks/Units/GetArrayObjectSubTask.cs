/*
 * Copies the element at "index" of an object array into the "result" parameter through
 * TrySetParameterValue. An index at or past the end leaves "result" untouched; for example, index
 * 3 on a three-element array writes nothing.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Reflection;

namespace Calnorex.Game.Tasks.Units {
	public class GetArrayObjectSubTask : AbstractSubTask {
		public GetArrayObjectSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {
		}

		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update() {
			// Get Parameters
			var arr = GetParameterValue<object[]>("array");
			var index = GetParameterValue<int>("index");

			// Check input arguments
			if (index < arr.Length) {
				TrySetParameterValue("result", arr[index]);
			}

			yield return null;
		}
	}
}
