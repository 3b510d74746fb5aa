/*
 * Slot type that names the invite-friends bar prefab and returns no replacement values.
 */
using System.Collections.Generic;

public class MultiplayerSlot : GenericSlotBase
{
	public override string AssetPath
	{
		get
		{
			return "Popups/inviteFriendsBar";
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
