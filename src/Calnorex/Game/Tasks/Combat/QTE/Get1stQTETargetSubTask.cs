/*
 * Stores the first target squad of a QTEInfo in the task's "target" parameter, then yields once.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Injection;
using Calnorex.Game.Combat;
using Calnorex.Game.Combat.QTE;
using Calnorex.Commons.Utils;

namespace Calnorex.Game.Tasks.Combat.QTE
{
    public class Get1stQTETargetSubTask : AbstractSubTask
    {
        public Get1stQTETargetSubTask (Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters) 
            : base(parameters)
        {
        }
        
        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            QTEInfo info = GetParameterValue<QTEInfo>("info");

            // A null or empty squad list leaves "target" untouched. Nothing is written, and index
            // zero is never read.
            if (info.TargetSquads != null && info.TargetSquads.Count > 0)
            {                
                TrySetParameterValue("target", info.TargetSquads[0]);
            }

            yield return null;
        }
    }
}
