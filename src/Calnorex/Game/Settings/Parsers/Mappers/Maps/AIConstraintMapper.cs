/*
 * Turns an AI constraint DTO into an AIConstraint by passing its random chance straight to the
 * constructor; ArmyConstraintMapper fetches this mapper from MapperFactory each time it maps an
 * army.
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
    public class AIConstraintMapper : IMapper<AIConstraint, AIConstraintDto>
    {

        /// <summary>
        /// Mapeia a configuração de IA
        /// </summary>
        public AIConstraint Map(AIConstraintDto dto)
        {

           // There is no null check here, so dto must not be null.
           var result =  new AIConstraint(dto.RandomChance);
        
            return result;
        }
    }
}
