/*
 * Shows a floating label above a grid position. It hands the LevitateNotificationLabel task a
 * start point, an end point four units higher, and the localization parameters.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Facades.Items;
using Calnorex.Commons.Facades.Items;
using UnityEngine;

namespace Calnorex.Game.Alerts
{
    public class NotificationManager
    {
        public TaskConfiguredManager TaskManager { private get; set; }

        public void ShowGridLabel(string id, Vector3 position)
        {
        	ShowGridLabel(id, position, new Dictionary<string, object>());
        }

		public void ShowGridLabel(String id, Vector3 position, Dictionary<string, object> localizationParam)
		{
			// Adds the message and mode keys to the caller's dictionary. Passing a dictionary that
			// already holds either key throws, so the same dictionary cannot be reused across
			// calls.
			localizationParam.Add("messageId", id);
			localizationParam.Add("modeId", "BuildingMode");

			// For a position of (2, 0, 5) the label ends at (2, 4, 5).
			Vector3 target = new Vector3(position.x, position.y + 4f, position.z);
			
			TaskManager.Execute("LevitateNotificationLabel", Tuple.Create(position, target, localizationParam));
		}
    }
}
