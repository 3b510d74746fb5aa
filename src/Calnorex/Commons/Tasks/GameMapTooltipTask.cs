using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Tasks.Misc;

namespace Calnorex.Commons.Tasks
{
	/// <summary>
	/// A tooltip floating over an anchor of the world (a locked mission or territory, a feature to
	/// come): the tooltip prefab given, its texts filled with the values given ("type" and
	/// "messageId" pick the message).
	/// </summary>
	public class GameMapTooltipTask : LevitateIconTask
	{
		private readonly string prefabPath;
		private readonly Dictionary<string, object> replaceObj;

		public GameMapTooltipTask(Transform anchor, Vector3 offset, IInteractive interactive, string prefabPath, Dictionary<string, object> replaceObj)
			: base(anchor, offset, interactive)
		{
			this.prefabPath = prefabPath;
			this.replaceObj = replaceObj;
		}

		protected override string PrefabPath
		{
			get { return prefabPath; }
		}

		protected override void SetupIcon()
		{
			LocaleFiller filler = Icon.GetComponentInChildren<LocaleFiller>();
			if (filler != null)
			{
				filler.Refresh(replaceObj);
			}
		}
	}
}
