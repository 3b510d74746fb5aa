/*
 * A StorageAlertPopup subtype that adds no behaviour of its own.
 */
using UnityEngine;
using Calnorex.Game.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Capabilities.Items;

public class StorageAlertUpgradePopup : StorageAlertPopup 
{		
	
}
