/*
 * Task step that adds the "floatA" and "floatB" parameters and writes the sum to "result".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Unity
{
    public class AddFloatsSubTask : AbstractSubTask
    {

        public AddFloatsSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            float floatA = GetParameterValue<float>("floatA");
            float floatB = GetParameterValue<float>("floatB");

            // For example, 1.5 and 2.25 give 3.75. The write happens before the single yield, so
            // later steps can read it once this one ends.
            float result = floatA + floatB;

            SetParameterValue<float>("result", result);

            yield return null;
        }
    }
}
