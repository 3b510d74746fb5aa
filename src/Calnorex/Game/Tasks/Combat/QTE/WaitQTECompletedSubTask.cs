/*
 * Waits one frame at a time until the QTEBase component on an optional target transform is gone.
 * With no target, or no component, it finishes at once.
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
	public class WaitQTECompletedSubTask : AbstractSubTask
	{
		public WaitQTECompletedSubTask(Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override IEnumerator Update()
		{
            Transform target = TryGetParameterValue<Transform>("target", null);
            if (target != null)
            {
                QTEBase qte = target.gameObject.GetComponent<QTEBase>();
                // qte is never reassigned, so the loop ends only when Unity's overloaded null
                // comparison starts reporting the destroyed component as null.
                while (qte != null)
                {                    
                    yield return null;
                }
            }            
		}
	}
}
