/*
 * Sets the text of a UILabel under the "source" transform and finishes after one frame. The label
 * is either the first one in the hierarchy or one looked up by "path".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Unity;
using UnityEngine;

namespace Calnorex.Commons.Tasks.NGUI
{
	/// <summary>
	///Set label's text.
	/// </summary>
	public class SetLabelSubTask : AbstractSubTask
	{
		public SetLabelSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}
		
		public override bool AtOnce()
		{
			return true;
		}
	
		public override IEnumerator Update()
		{
			Transform tr = GetParameterValue<Transform>("source");
			string txt = GetParameterValue<string>("text");
			string path = TryGetParameterValue<string>("path", null);
			
			// A missing source or a missing label throws ArgumentNullException instead of being
			// skipped.
			if (tr == null) {
				throw new ArgumentNullException("source Transform not defined.");
			}
			
			UILabel label;
			if (string.IsNullOrEmpty(path)) {
				label = tr.GetComponentInChildren<UILabel>();
			} else {
				label = tr.gameObject.GetComponentByName<UILabel>(path);
			}
			if (label == null) {
				throw new ArgumentNullException("UILabel not found.");
			}
			
			// A null text leaves the label unchanged, but the label must still exist.
			if (txt != null) {
				label.text = txt;
			}
			
			yield return null;
		}
	}
}
