/*
 * Sub-task that resumes music on the sound manager registered as "soundManager". It is the
 * counterpart of PauseMusicSubTask, reads no parameters and yields once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Audio
{
	public class ResumeMusicSubTask : AbstractSubTask
	{
		public ResumeMusicSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}
		

		public override IEnumerator Update()
		{
			SoundManager soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
			soundManager.ResumeMusic ();
			yield return null;
		}		
	}
}
