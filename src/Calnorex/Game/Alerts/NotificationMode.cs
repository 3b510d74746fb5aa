/*
 * Two notification modes with fixed values 0 and 1.
 */
using Calnorex.Commons.Utils;
using UnityEngine;
using Calnorex.Game.Alerts;
using Calnorex.Commons.Models.Items;

namespace Calnorex.Game.Alerts
{
	public enum NotificationMode
	{
		NOTIFICATION = 0,
		CONFIRMATION = 1,
	}
}
