/*
 * Maps a relation type DTO to a definition whose name is lower-cased, adding one opponent relation
 * per opponent DTO, whose names are lower-cased as well.
 */
using System;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Combat
{
    public class CombatViewRelationTypeMapper : 
        IMapper<CombatViewRelationTypeDefinition,
                CombatViewRelationTypeDto,
                float>
    {
        /// <summary>
        /// defaultDistance is used for each opponent whose DTO gives no distance.
        /// </summary>
        public CombatViewRelationTypeDefinition Map(CombatViewRelationTypeDto source,
                                                    float defaultDistance)
        {
            // ToLower runs on the name and on each opponent name, so a null name throws here.
            CombatViewRelationTypeDefinition definition = new CombatViewRelationTypeDefinition(source.Name.ToLower());
            foreach (CombatViewRelationOpponentDto opponentDto in source.OpponentRelation)
            {
                // With defaultDistance 5, an opponent without a distance gets 5, while one with
                // distance 2 keeps 2.
                CombatViewRelationOpponentDefinition opponentDefinition = new CombatViewRelationOpponentDefinition(
                    opponentDto.Opponent.ToLower(),
                    !opponentDto.Distance.HasValue ? defaultDistance : opponentDto.Distance.Value);
                definition.AddRelation(opponentDefinition);
            }
            return definition;
        }
    }
}
