/*
 * Reads one node's position from a walk path and writes it to "output". The node is chosen by an
 * "index" parameter that accepts "first", "last" or a number. Update just calls Setup once and
 * finishes within one frame.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Combat;
using UnityEngine;

namespace Calnorex.Game.Tasks.Combat {
	public class GetNodePositionSubTask : AbstractSubTask {
		ActorController controller;
		ActorViewController viewController;
		Transform transform;
		WalkPath path;
		bool local;

		// INICIALIZAÇÃO
		public GetNodePositionSubTask(Dictionary<string, ITaskParameter> parameters) : base (parameters) {
		}

		// SOBRESCRITA
		public override bool AtOnce() {
			return true;
		}

		public override IEnumerator Update () {
			Setup();

			yield return null;
		}

		public void Setup () {
			path = GetParameterValue<WalkPath>("path");
			string index = TryGetParameterValue<string>("index", "0");

			int idx = 0;
			// "first" maps to 0 and "last" to Nodes.Count - 1. Any other text goes through
			// int.Parse, which throws on non-numeric input.
			if (index == "first") {
				idx = 0;
			} else if (index == "last") {
				idx = path.Nodes.Count - 1;
			} else {
				idx = int.Parse(index);
			}

			// A negative index skips the write. For example, "last" on an empty path gives -1.
			if (idx >= 0) {
				SetParameterValue("output", path.Nodes[idx].Position);
			}
		}
	}
}
