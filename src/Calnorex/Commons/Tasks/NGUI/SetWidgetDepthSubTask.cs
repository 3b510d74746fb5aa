/*
 * Sets the NGUI depth of the "target" object when it is a UIWidget, then finishes after one frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.NGUI
{
	/// <summary>
	///Set widget's depth.
	/// </summary>
	public class SetWidgetDepthSubTask : AbstractSubTask
	{
		public SetWidgetDepthSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}
		
		public override bool AtOnce()
		{
			return true;
		}
	
		public override IEnumerator Update()
		{
			System.Object target = GetParameterValue<System.Object>("target");
			int depth = GetParameterValue<int>("depth");
			
			// A null target throws. A non-null target of another type is ignored, although depth
			// has already been read.
			if (target == null) {
				throw new ArgumentNullException("target UIWidget not defined.");
			}
			
			if (target is UIWidget) {
				(target as UIWidget).depth = depth;
			}
			
			yield return null;
		}
	}
}
