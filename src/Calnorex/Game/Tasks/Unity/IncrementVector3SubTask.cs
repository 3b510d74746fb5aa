/*
 * Adds an increment vector to a source vector and stores the sum in the task's result parameter.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using UnityEngine;


namespace Calnorex.Game.Tasks.Unity
{
  public class IncrementVector3SubTask : AbstractSubTask
  {
    public IncrementVector3SubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

    public override IEnumerator Update()
    {
      var source = GetParameterValue<Vector3>("source");
      var incrementX = GetParameterValue<Vector3>("increment");
      // The sum is taken component by component: (1, 2, 3) plus (0, 5, -1) gives (1, 7, 2).
      var result = source + incrementX;

      this.SetParameterValue("result", result);

      yield return null;
    }

    public override bool AtOnce()
    {
      return true;
    }
  }
}
