using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Game.Models.Cinematics;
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
            // Cinematics are collected in file order with no keying, so duplicate entries remain.
            var mapper = new CinematicDefinitionMapper();
            var cinematics = new List<CinematicDefinition>();
            context.mappers.Push(mapper);
            {
                yield return mapper.MapList(config.Cinematics, context);
                foreach (CinematicConfigDto cinematic in config.Cinematics)
                {
                    CinematicDefinition cinematicDefinition = mapper.Get(cinematic) as CinematicDefinition;
                    cinematics.Add(cinematicDefinition);
                }
            }
            // Replaces any cinematics list already present in the context.
            context.definitions.Cinematics = cinematics;
            context.mappers.Pop();
        }
    }
}
