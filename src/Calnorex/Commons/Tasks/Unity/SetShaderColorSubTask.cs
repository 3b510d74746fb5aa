/*
 * Sets a named color property on a material, either at once or by fading to it over "seconds".
 * Components, Transforms and GameObjects go through the first Renderer on or below them, and a
 * Material is used as it is. When the fade is finished, or when "seconds" is not positive, the
 * target color is set exactly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Unity {
	public class SetShaderColorSubTask : AbstractSubTask {
		public SetShaderColorSubTask (Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override IEnumerator Update () {
			object target = GetParameterValue<object>("target");
			string parameter = GetParameterValue<string>("parameter");
			Color targetColor = GetParameterValue<Color>("color");
			var seconds = TryGetParameterValue("seconds", 0F);

			Material material = null;
			if (target != null) {
				if (target is Component) {
					material = ((Component) target).GetComponentInChildren<Renderer>().material;
				} else if (target is Transform) {
					material = ((Transform) target).GetComponentInChildren<Renderer>().material;
				} else if (target is GameObject) {
					material = ((GameObject) target).GetComponentInChildren<Renderer>().material;
				} else if (target is Renderer) {
					material = ((Renderer) target).material;
				} else if (target is Material) {
					material = target as Material;
				}

				// Each frame sets the Lerp of the starting color and the target color at
				// elapsed/seconds. For example, 0.5 s into a 2 s fade the color is a quarter of
				// the way there. The loop stops before the Lerp reaches 1, so the assignment after
				// the fade sets the exact final color.
				if (seconds > 0) {
					var elapsedTime = 0F;
					var fromColor = material.GetColor(parameter);
					while (elapsedTime < seconds) {
						var lerpValue = elapsedTime/seconds;
						material.SetColor(parameter, Color.Lerp(fromColor, targetColor, lerpValue));
						elapsedTime += Time.deltaTime;
						yield return null;
					}
				}
				material.SetColor(parameter, targetColor);
			}

			yield return null;
		}
	}
}
