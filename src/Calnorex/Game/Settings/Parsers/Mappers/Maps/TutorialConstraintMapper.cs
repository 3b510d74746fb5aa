/*
 * Collects the codes of a tutorial section's behaviour entries into a set and wraps that set in a
 * TutorialConstraint; MissionDefinitionMapper calls it for each mission.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Maps;
using UnityEngine;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;

namespace Calnorex.Game.Settings.Parsers.Mappers.Maps
{
    public class TutorialConstraintMapper : IMapper<TutorialConstraint, TutorialConstraintDto>
    {
        public TutorialConstraint Map(TutorialConstraintDto dto)
        {

            if (dto == null)
                return null;

            // The HashSet drops repeated codes, so two entries with code "A" leave a single "A"; a
            // missing section has already returned null above.
            var behaviours = new HashSet<string>();

            foreach (var tutorial in dto.Behaviuors)
                behaviours.Add(tutorial.Code);

            return new TutorialConstraint(behaviours);
        }
    }
}
