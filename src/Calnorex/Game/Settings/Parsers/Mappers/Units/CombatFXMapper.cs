/*
 * Converts a parsed combat effect DTO into a CombatFX model that holds the unit code and prefab
 * path, copying both values as read.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;


namespace Calnorex.Game.Settings.Parsers.Mappers.Units
{
  /// <summary>
  /// Mapper
  /// </summary>
  public class CombatFXMapper : IMapper<CombatFX, CombatFXDto>
  {

		#region IMapper implementation

    /// <summary>
    /// Map from CombatFXDto
    /// </summary>
    /// <param name="source">The DTO</param>
    public CombatFX Map(CombatFXDto source)
    {
      // Nothing is validated here, so an absent code or path reaches the model as it is.
      var combatFX = new CombatFX(
        source.UnitCode,
        source.PrefabPath);
      return combatFX;
    }

		#endregion

  }
}
