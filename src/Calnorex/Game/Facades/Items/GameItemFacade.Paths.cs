using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Users;

namespace Calnorex.Game.Facades.Items
{
	/// <summary>
	/// The resource paths of the items' views, with the level and side of units filled in.
	/// </summary>
	public partial class GameItemFacade
	{
		/// <summary>
		/// The resource path of the view's prefab, for the player's (blue) side.
		/// </summary>
		public string ResolvePath (int code)
		{
			return UnitFacade.GetComposedData (GetViewDefinition (code).GetFullPrefabPath (), 1, Team.Blue);
		}

		/// <summary>
		/// The resource path of the view's prefab at the unit's level, for the blue side.
		/// </summary>
		public string ResolveLevelablePath (int code)
		{
			return UnitFacade.GetComposedData (GetViewDefinition (code).GetFullPrefabPath (), GetUnitLevel (code), Team.Blue);
		}

		public string ResolveAnimatorPath (int code)
		{
			return GetViewDefinition (code).GetFullAnimatorPath ();
		}
	}
}
