/*
 * Converts a parsed combat animation DTO into a CombatAnimation model by passing its six fields
 * straight to the model's constructor, with no defaults or checks applied.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;


namespace Calnorex.Game.Settings.Parsers.Mappers.Units
{
  /// <summary>
  /// Mapper
  /// </summary>
  public class CombatAnimationMapper : IMapper<CombatAnimation, CombatAnimationDto>
  {

		#region IMapper implementation

    /// <summary>
    /// Map from CombatAnimationDto
    /// </summary>
    /// <param name="source">The DTO</param>
    public CombatAnimation Map(CombatAnimationDto source)
    {
      // The arguments are positional, so their order must match the CombatAnimation constructor;
      // null fields in the DTO pass through unchanged.
      var combatAnimation = new CombatAnimation(
        source.AnimationStart,
        source.AnimationName,
        source.AttackCategory, 
        source.DefenderCategory,
        source.DefenderAnimation,
	      source.LethalDefenderAnimation        
        );
      return combatAnimation;
    }

		#endregion

  }
}
