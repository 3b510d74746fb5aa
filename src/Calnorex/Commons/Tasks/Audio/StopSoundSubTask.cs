/*
 * Sub-task that stops the Sound passed as "sound", fading it out over the "fadeTime" parameter.
 * When no sound is given it only yields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Audio
{
	public class StopSoundSubTask : AbstractSubTask
	{
		public StopSoundSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override IEnumerator Update()
		{
			Sound sound = TryGetParameterValue<Sound>("sound");
			float fadeTime = TryGetParameterValue<float>("fadeTime");

			if (null != sound) 
			{
				sound.StopWithFadeOut(fadeTime);
			}
			yield return null;
		}		
	}
}
