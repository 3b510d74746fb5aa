/*
 * Maps each cinematic DTO into a CinematicDefinition through a single mapper fetched once, keeping
 * file order, then yields once before wrapping the list in CinematicsSettings.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Cinematics;
using Calnorex.Game.Settings.Cinematics;
using Calnorex.Game.Settings.Parsers.Cinematics;
using Calnorex.Game.Settings.Parsers.Dtos.Cinematics;

namespace Calnorex.Game.Settings.Parsers
{
    public class CinematicsSettingsParser : BaseSettingsParser<CinematicsConfigDto>
    {
        public CinematicsSettingsParser(string path)
            : base(path)
        {
        }

        protected override IEnumerator Map(CinematicsConfigDto config, ParserContext context)
        {
            var mapper = MapperFactory.Get<CinematicDefinitionMapper>();
            var cinematics = new List<CinematicDefinition>();
            foreach (CinematicConfigDto cinematic in config.Cinematics)
            {
                cinematics.Add(mapper.Map(cinematic));
            }
            yield return null;
            // Runs only when the caller advances the enumerator past the yield, so the settings
            // appear after one more step.
            context.Settings = new CinematicsSettings(cinematics);
        }
    }
}
