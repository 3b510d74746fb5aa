/*
 * Finds a named anchor Transform on an actor view controller and writes it to the "anchor"
 * parameter, reporting AtOnce as true. The view controller comes from "actorController" when that
 * parameter is present, otherwise from "target".
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Injection;

namespace Calnorex.Commons.Tasks.Misc
{
	public class GetAnchorSubTask : AbstractSubTask 
	{		
		public GetAnchorSubTask (Dictionary<string, ITaskParameter>  parameters) : base (parameters)
		{
		}

		public override bool AtOnce ()
		{
			return true;
		}			
		
		public override IEnumerator Update()
		{
			string anchorName = this.TryGetParameterValue<string>("anchorName", null);
			bool ignoreMissing = this.TryGetParameterValue<bool>("ignoreMissing", false);

			ActorViewController target = null;
			// When both are present, actorController takes precedence over target.
			if (HasParameterValue("actorController"))
			{
				ActorController actorController = this.GetParameterValue<ActorController>("actorController");
				target = actorController.viewController;
			}
			else
			{
				target = this.GetParameterValue<ActorViewController>("target");
			}
			
			// An empty name and an unknown anchor are handled the same way.
			if (! string.IsNullOrEmpty(anchorName) && target.HasAnchor(anchorName)) 
			{
				UnityEngine.Transform anchor = target.GetAnchor(anchorName);
				SetParameterValue("anchor", anchor);
			} 
			else if (ignoreMissing)
			{
				SetParameterValue<UnityEngine.Transform>("anchor", null);
			}
			else 
			{
				// Otherwise the task throws, naming the anchor and the owning task.
				throw new System.NullReferenceException(string.Format("The ActorViewController has no achor named [{0}] within task: [{1}]", anchorName, Owner));
			}
			
			yield return null;
		}
	}
}
