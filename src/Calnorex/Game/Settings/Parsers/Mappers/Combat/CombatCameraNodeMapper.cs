/*
 * Turns a camera node DTO into a named CombatCameraNodeDefinition, parsing position and rotation
 * text into Vector3 values with CsvHelper when they are given.
 */
using UnityEngine;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Combat
{
    public class CombatCameraNodeMapper : IMapper<CombatCameraNodeDefinition, CombatCameraNodeDto>
    {
        public CombatCameraNodeDefinition Map(CombatCameraNodeDto source)
        {
            // A null or empty position or rotation string leaves that vector null rather than
            // parsing it, so a node can carry only some of its values.
            Vector3? position = null;
            if (!string.IsNullOrEmpty(source.Position))
            {
                position = CsvHelper.GetVector3(source.Position);
            }
            Vector3? rotation = null;
            if (!string.IsNullOrEmpty(source.Rotation))
            {
                rotation = CsvHelper.GetVector3(source.Rotation);
            }
            // FOV is passed as given, with no check.
            CombatCameraNode node = new CombatCameraNode(position, rotation, source.FOV);
            return new CombatCameraNodeDefinition(source.Name, node);
        }
    }
}
