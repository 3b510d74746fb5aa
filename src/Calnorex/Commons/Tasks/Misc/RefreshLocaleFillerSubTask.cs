/*
 * Finds the LocaleFiller on the "source" transform or its children and calls its Refresh with the
 * optional "replaceObj" dictionary, then completes after a single frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Misc
{
	/// <summary>
	///Refresh Locale Filler.
	/// </summary>
	public class RefreshLocaleFillerSubTask : AbstractSubTask
	{
		public RefreshLocaleFillerSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}
		
		public override bool AtOnce()
		{
			return true;
		}
	
		public override IEnumerator Update()
		{
			Transform source = GetParameterValue<Transform>("source");
			Dictionary<string, object> replaceObj = TryGetParameterValue<Dictionary<string, object>>("replaceObj", null);
			// GetComponentInChildren checks the source object itself before its children. When
			// nothing is found the task throws rather than finishing quietly. A missing replaceObj
			// is passed on as null.
			LocaleFiller filler = source.GetComponentInChildren<LocaleFiller>();
			if (filler != null) {
				filler.Refresh(replaceObj);
			} else {
				throw new ArgumentException("The object \"" + source.gameObject.name + "\" doesn't contain the component \"LocaleFiller\"!");
			}
			yield return null;
		}
	}
}
