using Calnorex.Commons.Settings;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Facades.Items
{
	/// <summary>
	/// What the item facade tells of units: which items are units, spells or equipment, the view
	/// level of a unit, and the resource paths of views with the level and side of units filled in.
	/// </summary>
	public partial class GameItemFacade
	{
		protected UnitFacade UnitFacade { get; set; }

		public bool IsUnit (int code)
		{
			return SettingsModel.Instance.GetSettings<UnitSettings> ().HasUnitDefinition (code);
		}

		public bool IsSpell (int code)
		{
			return SettingsModel.Instance.GetSettings<UnitSettings> ().HasSpellDefinition (code);
		}

		public bool IsEquipment (int code)
		{
			return SettingsModel.Instance.GetSettings<UnitSettings> ().HasEquipmentDefinition (code);
		}

		/// <summary>
		/// The first view level the unit's combat view sets; -1 when none does.
		/// </summary>
		public int GetUnitViewLevel (int code)
		{
			return UnitFacade.GetUnitViewLevel (code);
		}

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
