/*
 * Adds the "delegate" EventDelegate to the onClick list of an NGUI UIButton or UIEventTrigger
 * passed as "source". The "oneShot" flag is passed through to EventDelegate.Add.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks.Parameter;


namespace Calnorex.Commons.Tasks.NGUI
{
	/// <summary>
	///Set onClick handler.
	/// </summary>
	public class SetOnClickHandlerSubTask : AbstractSubTask
	{
		public SetOnClickHandlerSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}
		
		public override bool AtOnce()
		{
			return true;
		}
	
		public override IEnumerator Update()
		{
			System.Object source = GetParameterValue<System.Object>("source");
			if (source == null) {
				throw new ArgumentNullException("source UIButton not defined.");
			}
			// Only these two types are handled. Any other non-null source is left untouched, and
			// the delegate parameters are not read.
			if (source is UIButton) {
				EventDelegate.Add(((UIButton)source).onClick, GetParameterValue<EventDelegate>("delegate"), GetParameterValue<bool>("oneShot"));
			} else if (source is UIEventTrigger) {
				EventDelegate.Add(((UIEventTrigger)source).onClick, GetParameterValue<EventDelegate>("delegate"), GetParameterValue<bool>("oneShot"));
			}
			
			yield return null;
		}
	}
}
