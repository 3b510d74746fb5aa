/*
 * Maps a sounds DTO to a UnitViewSoundsDefinition and returns UnitViewSoundsDefinition.Empty()
 * when the section is absent, so callers get an object either way.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units {
	public class UnitViewSoundsDefinitionMapper : IMapper, IMapper<UnitViewSoundsDefinition,UnitViewSoundsDefinitionDto>
	{
        public UnitViewSoundsDefinition Map(UnitViewSoundsDefinitionDto source)
        {
			if (source == null)
				return UnitViewSoundsDefinition.Empty();

			// The eight sound ids pass through unchanged and by position, so their order has to
			// follow the constructor's parameters.
			return new UnitViewSoundsDefinition(
				source.DeploySoundId,
				source.WalkSoundId,
				source.DeathSoundId,
				source.FallSoundId,
				source.HitSoundId,
                source.GetHitSoundId,
				source.CriticalSoundId,
                source.JumpSoundId);
        }
    }
}
