using Calnorex.Commons.Utils;
using UnityEngine;
using Calnorex.Commons.Extensions;
using Calnorex.Commons.Tasks.Evaluator;
using Calnorex.Game.Alerts;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Services.Language.Providers;
using Calnorex.Commons.Services.Language.Translators;
using Calnorex.Commons.Models.Languages.Definitions;

namespace Calnorex.Game.Alerts
{
	/// <summary>
	/// Explicit values keep NOTIFICATION at 0 and CONFIRMATION at 1 whatever the declaration order.
	/// </summary>
	public enum NotificationMode
	{
		NOTIFICATION = 0,
		CONFIRMATION = 1,
	}
}
