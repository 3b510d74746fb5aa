/*
 * Maps a unit entry of an enemy army to a UnitConstraint, splitting its codes text and its tags
 * text with CsvHelper into an integer list and a string list; ArmyConstraintMapper calls it once
 * per unit entry.
 */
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
    public class UnitConstraintMapper : IMapper<UnitConstraint, UnitConstraintDto>
    {

        /// <summary>
        /// Mapeia a configuração de unidade
        /// </summary>
        public UnitConstraint Map(UnitConstraintDto dto)
        {


           // An absent MissionTarget value is read as false, so only units that are explicitly
           // marked become mission targets.
           var result =  new UnitConstraint(

               dto.Wave,
               CsvHelper.GetIntegers(dto.Codes),
               CsvHelper.GetStrings(dto.Tags),
               dto.MinLevel,
               dto.MissionTarget ?? false
            );
        
            return result;
        }
    }
}
