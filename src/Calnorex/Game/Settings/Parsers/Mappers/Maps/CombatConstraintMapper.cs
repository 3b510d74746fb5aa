/*
 * Maps combat settings to a CombatConstraint, turning the forbidden tags text into a set with
 * CsvHelper and the special rule text into a SpecialRule; MissionDefinitionMapper sets WavesCount
 * on the result afterwards.
 */
using System;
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
    public class CombatConstraintMapper : IMapper<CombatConstraint, CombatConstraintDto>
    {

        /// <summary>
        /// Mapeia a configuração de combate
        /// </summary>
        public CombatConstraint Map(CombatConstraintDto dto)
        {
            // A missing combat section yields a default CombatConstraint instead of null, so
            // MissionDefinitionMapper can set WavesCount on it without a null check.
            if (dto == null)
                return new CombatConstraint();

            var forbiddenTags = Calnorex.Commons.Utils.Csv.CsvHelper.GetStringsSet(dto.ForbiddenTags);

            var result = new CombatConstraint(dto.MaxRounds, dto.MaxSlots, forbiddenTags, dto.Weather, this.ParseSpecialRule(dto.SpecialRule) );

            return result;
        }
        private SpecialRule ParseSpecialRule(string rule)
        {
            // Matching is case-insensitive through ToUpper, so "silence" and "Silence" both give
            // Silence; null, empty or unknown text such as "FOG" falls through to
            // SpecialRule.None.
            if (!string.IsNullOrEmpty(rule))
                switch(rule.ToUpper())
                {
                case "SILENCE": 
                        return SpecialRule.Silence;
                case "CRITICAL_MATCH":
                        return SpecialRule.CriticalMatch;
                case "HEARTLESS":
                        return SpecialRule.Heartless;
                case "POWERLESS": 
                        return SpecialRule.Powerless;
                case "HIGHLANDER": 
                        return SpecialRule.Highlander;
                // Both spellings map to MysteriousEnemy, so the settings may use either form.
                case "MISTERIOUS_ENEMY": 
                case "MYSTERIOUS_ENEMY": 
                        return SpecialRule.MysteriousEnemy;
                }
            return SpecialRule.None;

           
        }
    }
}
