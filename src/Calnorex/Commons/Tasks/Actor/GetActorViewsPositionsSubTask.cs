/*
 * Sub-task that reads actor views from the "actors" parameter and writes their world positions, as
 * an object array, to the "output" parameter, all in one step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils;


namespace Calnorex.Commons.Tasks.Actor
{
	public class GetActorViewsPositionsSubTask : AbstractSubTask
	{

		public GetActorViewsPositionsSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{

		}

		public override bool AtOnce()
		{
			return true;
		}

		public override IEnumerator Update()
		{
			ActorViewController[] actorViews = GetParameterValue<ActorViewController[]>("actors");
			string anchorName = TryGetParameterValue<string>("anchorName");

			List<object> positions = new List<object>();
			// Null views are skipped and not stored, so the output can be shorter than the input.
			foreach (ActorViewController actorView in actorViews)
			{
				if (actorView != null)
				{
					Vector3 actorViewPosition = actorView.transform.position;
					// A non-empty anchorName swaps the view's own position for that anchor's
					// position.
					if (!string.IsNullOrEmpty(anchorName))
					{
						actorViewPosition = actorView.GetAnchor(anchorName).position;
					}
					positions.Add(actorViewPosition);	
				}
			}
			SetParameterValue("output", positions.ToArray());
			yield return null;
		}


	}
}
