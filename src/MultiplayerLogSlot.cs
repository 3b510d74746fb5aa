/*
 * Slot type that names the multiplayer log bar prefab and returns no replacement values.
 */
using System.Collections.Generic;

public class MultiplayerLogSlot : GenericSlotBase
{
	public override string AssetPath
	{
		get
		{
			return "Popups/logMultiplayerBar";
		}
	}
	
	public override Dictionary<string, object> ReplaceObj
	{
		get
		{
			return null;
		}
	}
}
