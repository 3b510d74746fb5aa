using UnityEngine;
using Calnorex.Game.Models.Territories;
using Calnorex.Game.Facades.Territories;
using Calnorex.Commons.Injection;
using Calnorex.Game.Components.Camera;
using Calnorex.Game.States.Tutorials;
using Calnorex.Commons.Utils.Unity.Resources;
using Calnorex.Game.Facades.Character;
using Calnorex.Game.Context;
using Calnorex.Game.Models.Sellection;
using Calnorex.Game.Events.Game;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Events;

public class TerritoryInfoPopup : CardsPopup
{
	/// <summary>
	/// It keeps the base background-close and blocker defaults and does not hide cached portraits
	/// on close.
	/// </summary>
	public TerritoryInfoPopup()
	{
		Is3D = true;
		BlockScreen = true;
	}
}
