/*
 * Sub-task that starts music on the shared sound manager from an optional "musicId" parameter,
 * picking the PlayMusic overload by the id's runtime type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Audio
{
	public class PlayMusicSubTask : AbstractSubTask
	{
		public PlayMusicSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}
		

		public override IEnumerator Update()
		{
			object musicId = TryGetParameterValue<object> ("musicId");
			if(null != musicId)
			{
				SoundManager soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
				// An int id plays only when it is positive, and a string plays by name. A missing
				// id, an int of 0 or less, or any other type leaves the music as it is.
				if(musicId is int && (int)musicId > 0)
				{
					soundManager.PlayMusic((int)musicId);
				}else if(musicId is string)
				{
					soundManager.PlayMusic((string)musicId);
				}
			}
			yield return null;
		}		
	}
}
