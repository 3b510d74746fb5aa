/*
 * Exposes a LocaleFiller and a dictionary of named replacement objects.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Calnorex.Game.HUD{
	public interface IHUDCurrencyDisplayer {
	    LocaleFiller TextFiller { get; }
	    Dictionary<string,object> ReplaceObjs { get; }

	}
}
