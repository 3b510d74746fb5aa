/*
 * Builds an ArmyConstraint from its DTO by handing the nested AI constraint and each unit
 * constraint to their own mappers, both obtained from MapperFactory. The AI constraint is mapped
 * first, and the unit constraints keep the order of the DTO list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    public class ArmyConstraintMapper : IMapper<ArmyConstraint, ArmyConstraintDto>
    {

        /// <summary>
        /// Mapeia a configuração de Army
        /// </summary>
        public ArmyConstraint Map(ArmyConstraintDto dto)
        {
            var aiConstraintMapper = MapperFactory.Get<AIConstraintMapper>();
            var aIConstraint = aiConstraintMapper.Map(dto.AIConstraint);

            // The capacity is preset to the DTO count because exactly one UnitConstraint is added
            // per entry; an empty list yields an army with no units.
            var unitConstraints = new List<UnitConstraint>(dto.UnitConstraints.Count);
            var unitConstraintMapper = MapperFactory.Get<UnitConstraintMapper>();           
            foreach (var unitConstraintDto in dto.UnitConstraints)
                unitConstraints.Add(unitConstraintMapper.Map(unitConstraintDto));

            var result = new ArmyConstraint(aIConstraint, unitConstraints);
        
            return result;
        }
    }
}
