/*
 * Fires a named animation event on one actor view on demand, in a single step.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;


namespace Calnorex.Game.Tasks.Units
{
  //This task allows to force animation event for a specific animation
  public class ForceAnimationEventSubTask : AbstractSubTask
  {
    public ForceAnimationEventSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		#region implemented abstract members of AbstractSubTask

			public virtual bool AtOnce() {
				return true;
			}

		#endregion

    /// <summary>
    /// The view and eventName parameters are both required reads, and the event is forced before
    /// the single yield.
    /// </summary>
    public override IEnumerator Update()
    {
      var view = GetParameterValue<ActorViewController>("view");
      var eventName = GetParameterValue<string>("eventName");

      view.ForceAnimationEvent(eventName);

      yield return null;
    }
  }
}
