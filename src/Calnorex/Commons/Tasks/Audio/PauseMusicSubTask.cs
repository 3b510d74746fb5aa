/*
 * Sub-task that pauses music on the sound manager registered in Context.Instance under
 * "soundManager". It reads no parameters and does not override AtOnce.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Audio
{
	public class PauseMusicSubTask : AbstractSubTask
	{
		public PauseMusicSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}
		
		public override IEnumerator Update ()
		{
			SoundManager soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
			soundManager.PauseMusic ();
			yield return null;
		}		
	}
}
