/*
 * Fills a QTEInfo with timing, easing and effect settings from the task parameters and hands it to
 * the QTEBase component on the target transform. The timing values are optional nullable floats
 * and only overwrite the info when they are supplied. The easing and effect strings are always
 * written.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Combat.QTE;
using Calnorex.Commons.Injection;

namespace Calnorex.Game.Tasks.Combat.QTE
{
	public class SetQTEInfoSubTask : AbstractSubTask
	{
		public SetQTEInfoSubTask(Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters)
			: base(parameters)
		{
		}
		
		public override bool AtOnce()
		{
			return true;
		}

		public override IEnumerator Update()
		{
			Transform target = GetParameterValue<Transform>("target");
            QTEInfo info = GetParameterValue<QTEInfo>("info");
            float? initialDelay = TryGetParameterValue<float?>("initialDelay", null);
            float? maxTime = TryGetParameterValue<float?>("maxTime", null);
            float? completedDelay = TryGetParameterValue<float?>("completedDelay", null);
            string backgroundFx = TryGetParameterValue<string>("backgroundFx", string.Empty);
            string tapFx = TryGetParameterValue<string>("tapFx", string.Empty);
            string easing = TryGetParameterValue<string>("easing", "EaseInQuad");

            // Each timing field keeps the value the info already had unless its parameter is
            // present.
            if (initialDelay.HasValue)
            {
                info.InitialDelay = initialDelay.Value;
            }
            if (maxTime.HasValue)
            {
                info.MaxTime = maxTime.Value;
            }
            if (completedDelay.HasValue)
            {
                info.CompletedDelay = completedDelay.Value;
            }

            // These three fields are assigned every time, so leaving out a parameter resets the
            // field to its default: "EaseInQuad" for easing and an empty string for either effect.
            info.Easing = easing;
            info.TapFX = tapFx;
            info.BackgroundFX = backgroundFx;

            // The info object is changed even when the target has no QTEBase; in that case nothing
            // receives it.
            QTEBase qte = target.gameObject.GetComponent<QTEBase>();
            if (qte != null)
            {                
                qte.SetInfo(info);
            }

            yield return null;
		}
	}
}
